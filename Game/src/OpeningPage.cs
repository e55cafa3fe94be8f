/*
 * Chooses the launch screen variant from the stored flag that DeviceHomePage sets on its first
 * visit. First-time players get a how-to-play and an I-know-how button, and returning players get
 * an OK and a how-to-play button. Only the visible pair gets listeners, and the matching launch
 * screen is reported. Every path leads to either the device home page or the instructions.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpeningPage: ConnectionPage
{
    [Header("References")]
    [SerializeField] protected Button _firstTimeHowToPlayButton;
    [SerializeField] protected Button _firstTimeIKnowHowButton;
    [SerializeField] protected Button _returningOkButton;
    [SerializeField] protected Button _returningHowToPlayButton;

    
    public override void Init()
    {
        base.Init();
        DisplayProperFlow();
    }

    protected void DisplayProperFlow()
    {
        PlayerPrefBool hasReachedDeviceHomePref = GeneralConfig.Singleton().GetBoolPrefInfo(GeneralConfig.EmojiCharadesBoolPref.HasReachedDeviceHome);
        bool hasReachedDeviceHome               = hasReachedDeviceHomePref.LoadValue();

        // Exactly one pair is active for either flag value.
        _firstTimeHowToPlayButton.gameObject.SetActive(!hasReachedDeviceHome);
        _firstTimeIKnowHowButton.gameObject.SetActive(!hasReachedDeviceHome);
        _returningOkButton.gameObject.SetActive(hasReachedDeviceHome);
        _returningHowToPlayButton.gameObject.SetActive(hasReachedDeviceHome);


        if (hasReachedDeviceHome)
        {
            AnalyticsManager.Singleton().EnterScreen(AnalyticsManager.ScreenName.returnLaunchScreen, SOLBEZODeviceRole.Input.ToString());
            _returningOkButton.onClick.AddListener(HandleReturningOkButtonClicked);
            _returningHowToPlayButton.onClick.AddListener(HandleReturningHowToPlayButtonClicked);
        }
        else
        {
            AnalyticsManager.Singleton().EnterScreen(AnalyticsManager.ScreenName.ftueLaunchScreen, SOLBEZODeviceRole.Input.ToString());
            _firstTimeHowToPlayButton.onClick.AddListener(HandleFirstTimeHowToPlayButton);
            _firstTimeIKnowHowButton.onClick.AddListener(HandleFirstTimeIKnowHowButton);
        }
    }


    protected void HandleReturningOkButtonClicked()
    {
        // Returning OK and first-time I-know-how both report skipToConnect and slide right to the
        // device home page. They differ only in the screen name logged.
        AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.skipToConnect, AnalyticsManager.ScreenName.returnLaunchScreen, SOLBEZODeviceRole.Input);
        ConnectionPageManager.Singleton().GoToPage(ConnectionPageType.DeviceHome, ConnectionPageTransitionType.Right);
    }

    protected void HandleReturningHowToPlayButtonClicked()
    {
        AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.tutorial, AnalyticsManager.ScreenName.returnLaunchScreen, SOLBEZODeviceRole.Input);
        GoToInstructionsPage(true);
    }

    protected void HandleFirstTimeHowToPlayButton()
    {
        AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.tutorial, AnalyticsManager.ScreenName.ftueLaunchScreen, SOLBEZODeviceRole.Input);
        GoToInstructionsPage(false);
    }

    protected void HandleFirstTimeIKnowHowButton()
    {
        AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.skipToConnect, AnalyticsManager.ScreenName.ftueLaunchScreen, SOLBEZODeviceRole.Input);
        ConnectionPageManager.Singleton().GoToPage(ConnectionPageType.DeviceHome, ConnectionPageTransitionType.Right);
    }

    /// <summary>
    /// The two how-to-play paths differ only in the repeat-viewing flag, which selects the
    /// tutorial's analytics screen name.
    /// </summary>
    protected void GoToInstructionsPage(bool isRepeatViewing)
    {
        // Instructions opened from here never get the skip button, and they always send their
        // enter-screen event.
        InstructionsPage page = ConnectionPageManager.Singleton().GoToPage(ConnectionPageType.Instructions, ConnectionPageTransitionType.Right) as InstructionsPage;
        page.SetAnalyticsScreenEnum(isRepeatViewing, true);
    }
}
