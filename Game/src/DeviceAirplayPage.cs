/*
 * A connection page that shows one of two Airplay tutorial widgets, picked by whether the primary
 * display is taller than widescreen. It asks the active widget to play its appropriate video on
 * Init and again whenever the Airplay, second-screen or wifi helpers raise a change. It subscribes
 * to those static events in Init and unsubscribes in OnDestroy. Its lifetime is bracketed by
 * opened and resolved analytics calls.
 */
using TMPro;
using UnityEngine;

public class DeviceAirplayPage : ConnectionPage
{
    [Header("References")] 
    [SerializeField]
    protected AirplayVideoTutorialWidget _iPhoneClassicTutorialWidget = null;
    [SerializeField]
    protected TextMeshProUGUI _iPhoneClassicDescriptionText = null;
    [SerializeField]
    protected AirplayVideoTutorialWidget _iPhoneXTutorialWidget = null;
    [SerializeField]
    protected TextMeshProUGUI _iPhoneXDescriptionText = null;


    /// <summary>
    /// This is assigned in Init before the event subscriptions, so the handlers never run with it
    /// unset.
    /// </summary>
    protected AirplayVideoTutorialWidget _airplayTutorialWidget;

    public override void Init()
    {
        base.Init();

        if (WorldspaceCanvasCameraFitter.HasAspectRatioTallerThanWidescreen(SOLBEZODisplayType.Primary))
        {
            _iPhoneClassicTutorialWidget.gameObject.SetActive(false);
            _iPhoneXTutorialWidget.gameObject.SetActive(true);
            _airplayTutorialWidget = _iPhoneXTutorialWidget;
        }
        else
        {
            _iPhoneClassicTutorialWidget.gameObject.SetActive(true);
            _iPhoneXTutorialWidget.gameObject.SetActive(false);
            _airplayTutorialWidget = _iPhoneClassicTutorialWidget;
        }

        SOLBEZOAirplayHelper.OnAirplayConnected += UpdateAirplayFeedback;
        SOLBEZOAirplayHelper.OnAirplayDisconnected += UpdateAirplayFeedback;
        SOLBEZOAirplayHelper.OnSecondScreenConnected += UpdateAirplayFeedback;
        SOLBEZOAirplayHelper.OnSecondScreenDisconnected += UpdateAirplayFeedback;
        SOLBEZOWifiHelper.OnWifiConnectedChanged += HandleWifiConnectedChanged;

        AnalyticsManager.Singleton().OpenedAirplayHowToPopup();

        // Called once directly so the video matches the current connection state without waiting
        // for an event.
        UpdateAirplayFeedback();
    }

    /// <summary>
    /// The connected flag is ignored; any wifi change just reselects the video.
    /// </summary>
    protected void HandleWifiConnectedChanged(bool connected)
    {
        PlayAppropriateAirplayVideo();
    }

    protected void UpdateAirplayFeedback()
    {
        PlayAppropriateAirplayVideo();
    }

    protected void PlayAppropriateAirplayVideo()
    {
        _airplayTutorialWidget.PlayAppropriateVideo();
    }

    private void OnDestroy()
    {
        SOLBEZOAirplayHelper.OnAirplayConnected -= UpdateAirplayFeedback;
        SOLBEZOAirplayHelper.OnAirplayDisconnected -= UpdateAirplayFeedback;
        SOLBEZOAirplayHelper.OnSecondScreenConnected -= UpdateAirplayFeedback;
        SOLBEZOAirplayHelper.OnSecondScreenDisconnected -= UpdateAirplayFeedback;
        SOLBEZOWifiHelper.OnWifiConnectedChanged -= HandleWifiConnectedChanged;

        AnalyticsManager.Singleton().ResolvedAirplayHowToPopup();
    }
}
