/*
 * Builds the screen where the player picks which kind of device to connect with. Init reports the
 * screen entry, stores a flag marking that this screen has been reached, and wires each button to
 * a handler. Each device handler logs a tap and asks the page manager to slide right to that
 * device's page. The help buttons open overlays or the instructions, and code entry shows a panel
 * instead of changing pages.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class DeviceHomePage: ConnectionPage
{
    [Header("References")]
    [SerializeField] protected Button _dontSeeDeviceButton;
    [SerializeField] protected Button _questionMarkButton;
    [SerializeField] protected Button _instructionsButton;
    [SerializeField] protected Button _codeEntryButton;
    [SerializeField] protected Button _deviceAppleTVButton;
    /// <summary>
    /// FormerlySerializedAs lets a reference saved under the old field name load into this field.
    /// </summary>
    [SerializeField] [FormerlySerializedAs("_deviceMacButton")] protected Button _deviceComputerButton;
    [SerializeField] protected Button _devicePhoneButton;
    [SerializeField] protected Button _deviceAirplayButton;
    [SerializeField] protected Button _deviceChromecastButton;
    [SerializeField] protected Button _deviceXfinityButton;
    [SerializeField] protected MonetizationUIConnectionScreen _monetizationUI;


    public override void Init()
    {
        base.Init();

        AnalyticsManager.Singleton().EnterScreen(AnalyticsManager.ScreenName.deviceHomeScreen, SOLBEZODeviceRole.Input.ToString());
        // OpeningPage reads this same flag to choose between its first-time and returning flows.
        SetHasReachedDeviceHomeFlag();

        _dontSeeDeviceButton.onClick.AddListener(HandleDontSeeDeviceButtonClicked);
        // This overlay opens without an analytics tap, unlike the other buttons on the page.
        _questionMarkButton.onClick.AddListener(delegate { ConnectionPageManager.Singleton().GoToPage(ConnectionPageType.OverlayAllDevices, ConnectionPageTransitionType.Overlay); });
        _instructionsButton.onClick.AddListener(HandleInstructionsButtonClicked);
        _codeEntryButton.onClick.AddListener(HandleCodeEntryButtonClicked);
        SetupDeviceButtons();

        _monetizationUI.Setup();
    }

    protected void SetHasReachedDeviceHomeFlag()
    {
        PlayerPrefBool hasReachedDeviceHomePref = GeneralConfig.Singleton().GetBoolPrefInfo(GeneralConfig.EmojiCharadesBoolPref.HasReachedDeviceHome);
        // The preference is written only while it is still false, so later visits leave it
        // untouched.
        bool hasReachedDeviceHome               = hasReachedDeviceHomePref.LoadValue();
        if (!hasReachedDeviceHome)
        {
            hasReachedDeviceHomePref.SetValue(true);
        }
    }

    protected void SetupDeviceButtons()
    {
        _deviceAppleTVButton.onClick.AddListener(HandleAppleTVButtonClicked);
        _deviceComputerButton.onClick.AddListener(HandleMacButtonClicked);
        _devicePhoneButton.onClick.AddListener(HandlePhoneButtonClicked);

        // On Android products _deviceChromecastButton and _deviceAirplayButton are hidden and get
        // no listeners. On any other product both are wired. The phone, computer and remaining
        // device buttons are wired in every case.
        if (SOLBEZO.IsAndroid(SOLBEZO.productCategory))
        {
            _deviceChromecastButton.gameObject.SetActive(false);
            _deviceAirplayButton.gameObject.SetActive(false);
        }
        else
        {
            _deviceChromecastButton.onClick.AddListener(HandleChromecastButtonClicked);
            _deviceAirplayButton.onClick.AddListener(HandleAirplayButtonClicked);
        }

        _deviceXfinityButton.onClick.AddListener(HandleXfinityButtonClicked);
    }

    protected void HandleDontSeeDeviceButtonClicked()
    {
        AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.devicesSupported, AnalyticsManager.ScreenName.deviceHomeScreen, SOLBEZODeviceRole.Input);
        ConnectionPageManager.Singleton().GoToPage(ConnectionPageType.OverlayDontSeeDevice, ConnectionPageTransitionType.Overlay);
    }

    protected void HandleInstructionsButtonClicked()
    {
        AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.tutorial, AnalyticsManager.ScreenName.deviceHomeScreen, SOLBEZODeviceRole.Input);
        // The cast gives null if the manager returns another page type, and then only the
        // transition happens. Instructions opened from here count as a repeat viewing, send their
        // own enter-screen event and show the skip button.
        InstructionsPage page = ConnectionPageManager.Singleton().GoToPage(ConnectionPageType.Instructions, ConnectionPageTransitionType.Left) as InstructionsPage;
        if (page != null)
        {
            page.SetAnalyticsScreenEnum(true, true);
            page.TurnOnSkipButton();
        }
    }

    protected void HandleCodeEntryButtonClicked()
    {
        AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.enterCode, AnalyticsManager.ScreenName.deviceHomeScreen, SOLBEZODeviceRole.Input);
        // No page change happens here. The manager's code entry panel is shown in full instead.
        ConnectionPageManager.Singleton().codeEntry.ShowFull();
    }

    protected void HandleAppleTVButtonClicked()
    {
        AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.deviceAppleTV, AnalyticsManager.ScreenName.deviceHomeScreen, SOLBEZODeviceRole.Input);
        ConnectionPageManager.Singleton().GoToPage(ConnectionPageType.DeviceAppleTV, ConnectionPageTransitionType.Right);
    }

    protected void HandleMacButtonClicked()
    {
        // This handler is bound to the computer button, but the tap is still reported as
        // deviceMac.
        AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.deviceMac, AnalyticsManager.ScreenName.deviceHomeScreen, SOLBEZODeviceRole.Input);
        ConnectionPageManager.Singleton().GoToPage(ConnectionPageType.DeviceComputer, ConnectionPageTransitionType.Right);
    }

    protected void HandlePhoneButtonClicked()
    {
        AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.devicePhone, AnalyticsManager.ScreenName.deviceHomeScreen, SOLBEZODeviceRole.Input);
        ConnectionPageManager.Singleton().GoToPage(ConnectionPageType.DevicePhone, ConnectionPageTransitionType.Right);
    }

    protected void HandleChromecastButtonClicked()
    {
        AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.deviceChromecast, AnalyticsManager.ScreenName.deviceHomeScreen, SOLBEZODeviceRole.Input);
        ConnectionPageManager.Singleton().GoToPage(ConnectionPageType.DeviceChromecast, ConnectionPageTransitionType.Right);
    }

    protected void HandleAirplayButtonClicked()
    {
        AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.deviceAirplay, AnalyticsManager.ScreenName.deviceHomeScreen, SOLBEZODeviceRole.Input);
        ConnectionPageManager.Singleton().GoToPage(ConnectionPageType.DeviceAirplay, ConnectionPageTransitionType.Right);
    }

    protected void HandleXfinityButtonClicked()
    {
        AnalyticsManager.Singleton().ButtonTap(AnalyticsManager.ButtonName.deviceX1, AnalyticsManager.ScreenName.deviceHomeScreen, SOLBEZODeviceRole.Input);
        ConnectionPageManager.Singleton().GoToPage(ConnectionPageType.DeviceXfinity, ConnectionPageTransitionType.Right);
    }
}
