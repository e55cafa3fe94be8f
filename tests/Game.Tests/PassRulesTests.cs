using System;
using UnityEngine;
using Weltafen;
using Xunit;

// Passes bought in the store, checked against the anti-cheat clock (UnityIAPController, PassManager).
public class PassRulesTests
{
    [Fact]
    public void APassCountsItsDaysOnTheAntiCheatClockWhichNeverGoesBack()
    {
        PassManager passes = Shop();
        Assert.True(Buy(DateTime.UtcNow.AddDays(-31)).isSuccess);
        Assert.False(passes.HasLocalPass());

        Buy(DateTime.UtcNow.AddDays(-1));
        Assert.True(passes.HasLocalPass());
        Assert.Equal(PassType.ThirtyDay, passes.GetLocalPassType());

        // The clock once read 30 days ahead (a device clock set forward): the device's time, ticked
        // by the scheduler as MainController runs it, doesn't take it back.
        Cheating.DateAntiCheatTimer.SaveLastVerifiedDateTime(DateTime.UtcNow.AddDays(30).GetTimestamp());
        new Scheduler().StartTimer(new Cheating.DateAntiCheatTimer());
        StandIn.Engine.Step(0.1f);
        Assert.False(passes.HasLocalPass());
    }

    [Fact]
    public void AStoreRefusalReachesTheGameUnderItsOwnNameAndLeavesNoPass()
    {
        PassManager passes = Shop();
        IAPResult result = Buy(null);

        Assert.False(result.isSuccess);
        Assert.Equal(IAPPurchaseFailureReason.UserCancelled, result.failureReason);
        Assert.False(passes.HasLocalPass());
    }

    [Fact]
    public void AWonInGamePrizeGrantsAOneDayPassWhichItCannotRenew()
    {
        PassManager passes = Shop();
        new ModeManager().Init();
        RulesWorld.Set(ModeManager.Singleton(), "_currentMode", GameMode.Casual);
        new CasualModeReconstructionManager().Init();
        new GameObject("VersusManager").AddComponent<VersusManager>();
        WeltafenCallbackManager weltafen = new WeltafenCallbackManager();

        Assert.False(weltafen.HandleFulfillPrize(new VsPrize { prizeId = "sweepstake", fulfillmentMethod = "email" }));
        Assert.False(passes.HasLocalPass());
        VsPrize prize = new VsPrize { prizeId = "prize", fulfillmentMethod = "in-game" };
        Assert.True(weltafen.HandleFulfillPrize(prize));
        Assert.Equal(PassType.OneDay, passes.GetLocalPassType());

        // Two days on the pass is over, and the prize, offered again before the server marks it
        // fulfilled, doesn't renew it.
        Cheating.DateAntiCheatTimer.SaveLastVerifiedDateTime(DateTime.UtcNow.AddDays(2).GetTimestamp());
        Assert.True(weltafen.HandleFulfillPrize(prize));
        Assert.False(passes.HasLocalPass());
    }

    // The store and passes as MainController.Initialize joins them, selling 1-day and 30-day passes.
    static PassManager Shop()
    {
        RulesWorld.Boot();
        IAPPriceGrouping grouping = ScriptableObject.CreateInstance<IAPPriceGrouping>();
        grouping.oneDayPass = Item(PassType.OneDay);
        grouping.thirtyDayPass = Item(PassType.ThirtyDay);
        IAPPricingMap pricingMap = ScriptableObject.CreateInstance<IAPPricingMap>();
        RulesWorld.Set(pricingMap, "_groupingAndroid", grouping);

        new IAPProxy(new UnityIAPController(new IAPConfig(pricingMap))).Init();
        StandIn.Engine.Step(0.1f);
        return new PassManager().Init();
    }

    static IAPStoreItem Item(PassType passType)
    {
        IAPStoreItem item = ScriptableObject.CreateInstance<IAPStoreItem>();
        item.itemId = "pass." + passType;
        item.passType = passType;
        item.Awake();
        return item;
    }

    // Buys the 30-day pass; the store is paid (on that date) unless paidOn is null.
    static IAPResult Buy(DateTime? paidOn)
    {
        if (paidOn.HasValue)
        {
            StandIn.Store.CompleteNextPurchase(paidOn);
        }
        IAPResult result = null;
        IAPProxy.Singleton().Purchase(PassType.ThirtyDay, r => result = r);
        StandIn.Engine.Step(0.1f);
        return result;
    }
}
