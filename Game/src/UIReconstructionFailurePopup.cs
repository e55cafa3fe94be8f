/*
 * Popup that plays the connection-failed sound through non-gameplay audio after base entry.
 */
using DG.Tweening;
using HelperAttributes;
using UnityEngine;

public class UIReconstructionFailurePopup : UIPopup
{
    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        AudioManager.Singleton().nonGameplay.ConnectionFailed();
    }
}
