using System;
using UnityEngine;
using Weltafen;

// The game's side of the Weltafen callbacks (registered in MainController.InitWeltafen). Weltafen
// runs on the typer; what it shows there is mirrored on the guesser as a popup, and a won digital
// prize is granted here as a one-day pass.
public class WeltafenCallbackManager
{
    // The pass a won digital prize gives: the pass type without a purchase button.
    protected const PassType PRIZE_PASS_TYPE = PassType.OneDay;

    public static Action<VsChallenge> OnExitedChallengeStartedPage = delegate { };

    // The pack-select screen's Weltafen banner or button.
    public static IVersusWeltafenUIElement weltafenUIElement;

    public void HandleFullySignedIn()
    {
        AnalyticsManager.Singleton().WeltafenUserFullySignedIn();
        RefreshWeltafenUIElement();
    }

    // The player started the challenge: the guesser shows it as accepted.
    public void HandleActivatedChallenge(VsChallenge challenge)
    {
        AnalyticsManager.Singleton().WeltafenActivatedChallenge(challenge.challengeStructureId, challenge.challengeInstanceId, challenge.displayName);
        SOLBEZONetworkLayer networkLayer = GetNetworkLayerToGuesser();
        if (networkLayer != null)
        {
            networkLayer.SOLBEZOCallShowVersusChallengeAcceptedPopup(GetPopupData(challenge));
        }
    }

    public void HandleExitedChallengeStartedPage(VsChallenge challenge)
    {
        SOLBEZONetworkLayer networkLayer = GetNetworkLayerToGuesser();
        if (networkLayer != null)
        {
            networkLayer.SOLBEZOCallHideVersusChallengeAcceptedPopup();
        }

        OnExitedChallengeStartedPage(challenge);
    }

    public void HandleChallengeCompleted(VsChallenge challenge)
    {
        AnalyticsManager.Singleton().WeltafenChallengeCompleted(challenge.challengeStructureId, challenge.challengeInstanceId, challenge.displayName, challenge.state, challenge.expiresAt);
        RefreshWeltafenUIElement();
    }

    // While the player reads a challenge, the guesser loads its prize images, so an accepted
    // popup shows them at once.
    public void HandleEnteredChallengeDetailsPage(VsChallenge challenge)
    {
        SOLBEZONetworkLayer networkLayer = GetNetworkLayerToGuesser();
        if (networkLayer != null)
        {
            networkLayer.SOLBEZOCallPrecacheVersusPrizeImages(GetPopupData(challenge));
        }
    }

    public void HandleEnteredChallengeWonPage(VsPrize prize)
    {
        SOLBEZONetworkLayer networkLayer = GetNetworkLayerToGuesser();
        if (networkLayer != null && prize != null)
        {
            networkLayer.SOLBEZOCallShowVersusChallengeWonPopup(new VsGuesserPopupData(prize.imageUrl, prize.logoUrl));
        }
    }

    public void HandleExitedChallengeWonPage(VsPrize prize)
    {
        SOLBEZONetworkLayer networkLayer = GetNetworkLayerToGuesser();
        if (networkLayer != null)
        {
            networkLayer.SOLBEZOCallHideVersusChallengeWonPopup();
        }
    }

    // Called only through Weltafen's fulfil flow for a prize the player won. Only an in-game prize
    // the server has not marked fulfilled is granted; Weltafen marks it fulfilled when this returns
    // true. A prize whose pass is already on the device (same transaction) is not granted twice.
    // The pass is dated by the anti-cheat clock and expires like a bought one.
    public bool HandleFulfillPrize(VsPrize prize)
    {
        if (prize == null || !VersusManager.Singleton.ShouldDeveloperFulfillPrize(prize)
            || IAPConfig.Singleton() == null || IAPConfig.Singleton().GetProduct(PRIZE_PASS_TYPE) == null)
        {
            return false;
        }

        CustomReceipt savedReceipt = ReceiptSaver.LoadReceipt(PRIZE_PASS_TYPE);
        if (savedReceipt != null && savedReceipt.transactionID == prize.prizeId)
        {
            return true;
        }

        ReceiptSaver.Save(PRIZE_PASS_TYPE, Cheating.DateAntiCheatTimer.GetLastVerifiedDateTimeUTC(), prize.prizeId);
        AnalyticsManager.Singleton().WeltafenFulfillPrize(prize.challengeInstanceId, prize.prizeId, prize.displayName);
        PassManager.Singleton().PrepareGameForPassRewardSequence(SOLBEZODisplayType.Primary);

        // As after a purchase: the typer plays the pass animation for itself only.
        if (SOLBEZO.IsNetworkLayerActive())
        {
            ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).SetStateForSelfOnly(new ScreenFlowStatePassPurchaseSuccessfulTyper());
        }

        RefreshWeltafenUIElement();
        return true;
    }

    protected static SOLBEZONetworkLayer GetNetworkLayerToGuesser()
    {
        return SOLBEZO.IsNetworkLayerActive() ? SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary) : null;
    }

    protected static VsGuesserPopupData GetPopupData(VsChallenge challenge)
    {
        return challenge.prize != null
            ? new VsGuesserPopupData(challenge.prize.imageUrl, challenge.prize.logoUrl, challenge.displayWinConditionName)
            : new VsGuesserPopupData(string.Empty, string.Empty, challenge.displayWinConditionName);
    }

    // The element belongs to a pack-select screen that may have been destroyed since.
    protected static void RefreshWeltafenUIElement()
    {
        UnityEngine.Object element = weltafenUIElement as UnityEngine.Object;
        if (element != null)
        {
            weltafenUIElement.RefreshAppearance();
        }
    }
}
