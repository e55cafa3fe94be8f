/*
 * Popup for a successful pass purchase that spawns a PassPurchaseAnimator on entry and starts it
 * with the active pass type. Each display type keeps its own static instance, set on entry, so
 * Doubleton can route emoji-launch triggers to the right screen.
 */
using UnityEngine;

public class UIPassPurchaseSuccessfulGuesser : UIPopup
{
    #region members
    [Header("References")] 
    [SerializeField] protected PassPurchaseAnimator _passPurchaseAnimatorPrefab;
    
    protected PassPurchaseAnimator _animator;
    
    protected static UIPassPurchaseSuccessfulGuesser _doubletonPrimary;
    protected static UIPassPurchaseSuccessfulGuesser _doubletonSecondary;
    #endregion

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);
        // Registers this instance for its display type so Doubleton can find it.
        if (_displayType == SOLBEZODisplayType.Primary)
            _doubletonPrimary = this;
        else
            _doubletonSecondary = this;

        _animator = Instantiate(_passPurchaseAnimatorPrefab, transform);
        _animator.SetDisplayType(_displayType);
        _animator.StartSequence(PassManager.Singleton().GetActivePassType());
    }

    public void TriggerEmojiLauncher(int launcherIndex)
    {
        // _animator is created only in EnterScreen, so this must follow entry.
        _animator.TriggerEmojiLauncher(launcherIndex);
    }
    
    public static UIPassPurchaseSuccessfulGuesser Doubleton(SOLBEZODisplayType myDisplayType)
    {
        // Each static field stays null until a popup for that display type has entered.
        return (myDisplayType == SOLBEZODisplayType.Primary) ? _doubletonPrimary : _doubletonSecondary;
    }
}
