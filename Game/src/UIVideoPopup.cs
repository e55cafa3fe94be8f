/*
 * Base for video popups. While the popup is on screen, it pauses the music and listens to the
 * pause button, and both are restored on exit. Subclasses decide what a pause press does.
 * PushPauseVideoPopup pushes an alert asking whether to skip the video.
 */
using UnityEngine;
using UnityEngine.UI;


public abstract class UIVideoPopup : UIPopup
{
    [SerializeField] protected PauseVideoButton _pauseVideoButton;

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        _backgroundLayers.Add(rectTransform);
        
        base.EnterScreen(screenFlowState);

        AudioManager.Singleton().music.PauseMusic();

        _pauseVideoButton.onClick.AddListener(HandlePauseVideoButtonPressed);
    }

    public override void ExitScreen()
    {
        AudioManager.Singleton().music.ResumeMusic();

        _pauseVideoButton.onClick.RemoveListener(HandlePauseVideoButtonPressed);
        
        base.ExitScreen();
    }

    public override void EnableScreen()
    {
        base.EnableScreen();

        _pauseVideoButton.interactable = true;
    }

    protected virtual void HandlePauseVideoButtonPressed() { }

    protected void PushPauseVideoPopup()
    {
        // The alert is flagged as local whenever no network layer is active.
        bool usingLocalNetwork = !SOLBEZO.IsNetworkLayerActive();

        ScreenFlowState screenFlowState = new ScreenFlowStateAlertPopup(PauseScreenConfig.Singleton().skipTutorialVideoPopup,
                                                                        delegate { SkipOKSelected(); },
                                                                        NeedsScrim(),
                                                                        delegate { SkipNoSelected(); },
                                                                        usingLocalNetwork);

        ScreenFlowStateMachine.Doubleton(_displayType).PushState(screenFlowState);
    }

    protected virtual bool NeedsScrim()
    {
        return false;
    }

    protected virtual void SkipOKSelected()
    {
        // The two pops remove the skip alert and then the video popup beneath it. When the network
        // layer is active, the remote side is told to pop twice as well.
        ScreenFlowStateMachine.Doubleton(_displayType).PopState();
        ScreenFlowStateMachine.Doubleton(_displayType).PopState();

        if (SOLBEZO.IsNetworkLayerActive())
        {
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPopGameState();
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPopGameState();
        }
    }

    protected void SkipNoSelected()
    {
        // Declining only notifies the remote side. Nothing is popped locally in this method.
        if (SOLBEZO.IsNetworkLayerActive())
        {
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallClosePauseMenuFeedback();
        }
    }
}
