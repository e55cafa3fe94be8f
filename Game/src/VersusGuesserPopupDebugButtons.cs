/*
 * Shows four debug buttons that trigger or dismiss the versus challenge-started and challenge-won
 * popups through the primary display's network layer, but only when the debug config enables them.
 * When enabled, Awake activates the buttons and wires each to its handler; when disabled, it hides
 * them and wires nothing. The show handlers send the same fixed popup data each time.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersusGuesserPopupDebugButtons : RectTransformBehaviour
{
    public Button showStartedPopupButton;
    public Button hideStartedPopupButton;
    public Button showWonPopupButton;
    public Button hideWonPopupButton;

    protected override void Awake()
    {
        base.Awake();
        
        // With no DebugConfig, the buttons keep the active state set in the scene and get no
        // listeners.
        if (DebugConfig.Singleton() != null)
        {
            if (DebugConfig.Singleton().GetShowVersusGuesserPopupDebugButtons())
            {
                showStartedPopupButton.gameObject.SetActive(true);
                hideStartedPopupButton.gameObject.SetActive(true);
                showWonPopupButton.gameObject.SetActive(true);
                hideWonPopupButton.gameObject.SetActive(true);
                
                showStartedPopupButton.onClick.AddListener(HandleShowChallengeStartedButton);
                hideStartedPopupButton.onClick.AddListener(HandleHideChallengeStartedButton);
                showWonPopupButton.onClick.AddListener(HandleShowChallengeWonButton);
                hideWonPopupButton.onClick.AddListener(HandleHideChallengeWonButton);
            }
            else
            {
                showStartedPopupButton.gameObject.SetActive(false);
                hideStartedPopupButton.gameObject.SetActive(false);
                showWonPopupButton.gameObject.SetActive(false);
                hideWonPopupButton.gameObject.SetActive(false);
            }

        }
    }

    protected void HandleShowChallengeStartedButton()
    {
        SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallShowVersusChallengeAcceptedPopup(GenerateFakePopupData());
    }

    protected void HandleHideChallengeStartedButton()
    {
        SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallHideVersusChallengeAcceptedPopup();
    }

    protected void HandleShowChallengeWonButton()
    {
        SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallShowVersusChallengeWonPopup(GenerateFakePopupData());
    }

    protected void HandleHideChallengeWonButton()
    {
        SOLBEZONetworkLayer.Doubleton(SOLBEZODisplayType.Primary).SOLBEZOCallHideVersusChallengeWonPopup();
    }

    /// <summary>
    /// Built anew on each call from fixed prize image, brand logo and win-condition values.
    /// </summary>
    protected VsGuesserPopupData GenerateFakePopupData()
    {
        return new VsGuesserPopupData("https://images.example/upload/prize-image.png", "https://images.example/upload/brand-logo.png", "Complete a round 20 times within 1 week");
    }
}
