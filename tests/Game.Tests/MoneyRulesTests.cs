using System;
using UnityEngine;
using Xunit;

// The rules under the pass jobs, on the game's own store catalogue (Config/IAPPricingMap) without the scene.
public class MoneyRulesTests
{
    // A receipt in the keychain dated more than five minutes ahead of the anti-cheat clock is not trusted.
    [Fact]
    public void AReceiptDatedAheadOfTheClockDoesNotCount()
    {
        PassManager passes = Shop(Map());
        ReceiptSaver.Save(PassType.ThirtyDay, DateTime.UtcNow.AddHours(1), "ahead");
        Assert.False(passes.HasLocalPass());
        ReceiptSaver.Save(PassType.ThirtyDay, DateTime.UtcNow.AddMinutes(4), "ahead");
        Assert.True(passes.HasLocalPass());
    }

    // A store that couldn't start, a product this store doesn't sell, an unpaid purchase: each refusal grants nothing
    // and has its own text in the failure popup's config.
    [Fact]
    public void EachStoreRefusalGrantsNothingAndHasItsOwnPopupText()
    {
        IAPPricingMap map = Map();
        RulesWorld.Set(map, "_groupingAndroid", null);
        Shop(map);
        IAPPurchaseFailureReason notStarted = Buy(PassType.PremiumX1, null).failureReason;
        PassManager passes = Shop(Map());
        IAPPurchaseFailureReason notSold = Buy(PassType.PremiumX1, null).failureReason;
        IAPPurchaseFailureReason unpaid = Buy(PassType.Lifetime, null).failureReason;
        Assert.False(passes.HasLocalPass());

        IAPErrorConfig texts = Resources.Load<IAPErrorConfig>("Config/IAPErrorConfig");
        Assert.Equal("The store has no passes for sale right now.", texts.GetIAPErrorInfo(notStarted).bodyText);
        Assert.Equal("This pass isn't available right now.", texts.GetIAPErrorInfo(notSold).bodyText);
        Assert.Equal("The purchase was cancelled. You haven't been charged.", texts.GetIAPErrorInfo(unpaid).bodyText);
    }

    static IAPPricingMap Map()
    {
        RulesWorld.Boot();
        return UnityEngine.Object.Instantiate(Resources.Load<IAPPricingMap>("Config/IAPPricingMap"));
    }

    // The store and passes as MainController.Initialize joins them on a phone.
    static PassManager Shop(IAPPricingMap map)
    {
        new IAPProxy(new UnityIAPController(new IAPConfig(map))).Init();
        StandIn.Engine.Step(0.1f);
        return new PassManager().Init();
    }

    // The store is paid (on that date) unless paidOn is null.
    static IAPResult Buy(PassType passType, DateTime? paidOn)
    {
        if (paidOn.HasValue)
        {
            StandIn.Store.CompleteNextPurchase(paidOn);
        }
        IAPResult result = null;
        IAPProxy.Singleton().Purchase(passType, r => result = r);
        StandIn.Engine.Step(0.1f);
        return result;
    }
}
