using UnityEngine;
using UnityEngine.UI;

// Holds the logic to handle a popup to unlock a pack via a pack code.
public class UIPackCodeUnlockPopup : UIScalingPopup
{
	[Header("References (UIPackCodeUnlockPopup)")]
	[SerializeField] protected Image packImage = null;

    /// <summary>
    /// Call before EnterScreen; pack must not be null.
    /// </summary>
    public virtual void Init(TriviaPack pack)
    {
		packImage.sprite = pack.packArtSmall;
    }

    #region UIScreenFlowEntry Functions

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
		// The sound starts before the base entry so it plays alongside the popup's intro.
		AudioManager.Singleton().passPurchase.PassSlam();

        base.EnterScreen(screenFlowState);
    }

    #endregion

}
