/*
 * Video popup that sends pause presses over the network layer and shows the skip prompt when a
 * pause receipt arrives.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

public class UIVideoPlayerFeedbackPopup : UIVideoPopup
{
    protected override void HandlePauseVideoButtonPressed()
    {
        base.HandlePauseVideoButtonPressed();
        SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPauseTutorialVideo();
    }

    public void HandlePauseVideoReceipt()
    {
        PushPauseVideoPopup();
    }
}
