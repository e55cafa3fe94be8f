/*
 * Shows a video tutorial for connecting a screen and swaps it for a wifi warning while wifi is
 * down. It picks one of two widget and text pairs from the primary display's aspect ratio.
 * EnterScreen chooses the pair, subscribes to the airplay and wifi events, and records start and
 * hidden y positions. After the intro, and on each event, PlayAppropriateAirplayVideo either plays
 * the video or slides the widget down and the text up, each by its own height. _showingWifiWarning
 * stops the enter and exit slides from repeating, and ExitScreen unsubscribes the same five
 * handlers.
 */
using DG.Tweening;
using HelperAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UIAirplayHowToPopup : UISlidingPopup
{
    [Header("References")]
    [SerializeField] protected AirplayVideoTutorialWidget _iPhoneClassicTutorialWidget = null;
    [SerializeField] protected TextMeshProUGUI _iPhoneClassicDescriptionText = null;
    [SerializeField] protected AirplayVideoTutorialWidget _iPhoneXTutorialWidget = null;
    [SerializeField] protected TextMeshProUGUI _iPhoneXDescriptionText = null;
    [SerializeField] protected RectTransform _textContainer = null;

    [Header("Wifi Warning Animations")]
    [SerializeField] protected DOTweenValues _airplayWidgetExitValues = new DOTweenValues(0.5f, Ease.InExpo);
    [SerializeField] protected DOTweenValues _textExitValues = new DOTweenValues(0.5f, Ease.InExpo);
    [SerializeField] protected DOTweenValues _airplayWidgetEntranceValues = new DOTweenValues(0.5f, Ease.OutExpo);
    [SerializeField] protected DOTweenValues _textEntranceValues = new DOTweenValues(0.5f, Ease.OutExpo);

    /// <summary>
    /// Holds whichever of the two tutorial widgets EnterScreen activated; all later playback and
    /// tweening goes through this one.
    /// </summary>
    protected AirplayVideoTutorialWidget _airplayTutorialWidget = null;
    protected bool _showingWifiWarning = false;
    /// <summary>
    /// These y values are captured in EnterScreen, and the warning tweens move between the start
    /// and offscreen values.
    /// </summary>
    protected float _textStartPosition;
    protected float _textOffscreenPosition;
    protected float _airplayWidgetStartPosition;
    protected float _airplayWidgetOffscreenPosition;

    protected Tweener _textTweener;
    protected Tweener _airplayWidgetTweener;

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        // Primary displays taller than widescreen get the iPhoneX pair and all others get the
        // classic pair, so exactly one pair is left active.
        if (WorldspaceCanvasCameraFitter.HasAspectRatioTallerThanWidescreen(SOLBEZODisplayType.Primary))
        {
            _iPhoneClassicTutorialWidget.gameObject.SetActive(false);
            _iPhoneClassicDescriptionText.gameObject.SetActive(false);
            _iPhoneXTutorialWidget.gameObject.SetActive(true);
            _iPhoneXDescriptionText.gameObject.SetActive(true);

            _airplayTutorialWidget = _iPhoneXTutorialWidget;
        }
        else
        {
            _iPhoneClassicTutorialWidget.gameObject.SetActive(true);
            _iPhoneClassicDescriptionText.gameObject.SetActive(true);
            _iPhoneXTutorialWidget.gameObject.SetActive(false);
            _iPhoneXDescriptionText.gameObject.SetActive(false);

            _airplayTutorialWidget = _iPhoneClassicTutorialWidget;
        }
        
        // All four airplay and second-screen events share one handler, which re-checks wifi and
        // the video.
        SOLBEZOAirplayHelper.OnAirplayConnected += UpdateAirplayFeedback;
        SOLBEZOAirplayHelper.OnAirplayDisconnected += UpdateAirplayFeedback;
        SOLBEZOAirplayHelper.OnSecondScreenConnected += UpdateAirplayFeedback;
        SOLBEZOAirplayHelper.OnSecondScreenDisconnected += UpdateAirplayFeedback;
        SOLBEZOWifiHelper.OnWifiConnectedChanged += HandleWifiConnectedChanged;

        _airplayWidgetStartPosition = _airplayTutorialWidget.rectTransform.anchoredPosition.y;
        // The widget's hidden y is one height below its start: a start of 100 and a height of 400
        // give -300.
        _airplayWidgetOffscreenPosition = _airplayWidgetStartPosition - _airplayTutorialWidget.rectTransform.sizeDelta.y;

        _textStartPosition = _textContainer.anchoredPosition.y;
        // The text moves the other way: a start of 50 and a height of 200 give a hidden y of 250.
        _textOffscreenPosition = _textStartPosition + _textContainer.sizeDelta.y;

        // Opened here and resolved in ExitScreen, so each showing reports one pair of analytics
        // calls.
        AnalyticsManager.Singleton().OpenedAirplayHowToPopup();
    }

    protected override void HandleIntroComplete()
    {
        base.HandleIntroComplete();

        // The first wifi and video check runs here, after the intro, not in EnterScreen.
        UpdateAirplayFeedback();
    }

    public override void ExitScreen()
    {
        SOLBEZOAirplayHelper.OnAirplayConnected -= UpdateAirplayFeedback;
        SOLBEZOAirplayHelper.OnAirplayDisconnected -= UpdateAirplayFeedback;
        SOLBEZOAirplayHelper.OnSecondScreenConnected -= UpdateAirplayFeedback;
        SOLBEZOAirplayHelper.OnSecondScreenDisconnected -= UpdateAirplayFeedback;
        SOLBEZOWifiHelper.OnWifiConnectedChanged -= HandleWifiConnectedChanged;

        AnalyticsManager.Singleton().ResolvedAirplayHowToPopup();

        base.ExitScreen();
    }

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
        if (SOLBEZOWifiHelper.wifiConnected)
        {
            // ExitWifiWarning does nothing unless the warning is showing, so while connected this
            // path only plays the video.
            ExitWifiWarning();
            _airplayTutorialWidget.PlayAppropriateVideo();
        }
        else
        {
            EnterWifiWarning();
        }
    }

    [ExposeMethodInEditor]
    protected void EnterWifiWarning()
    {
        // This guard turns repeated disconnected events into no-ops while the warning is up.
        if (!_showingWifiWarning)
        {
            _showingWifiWarning = true;

            _airplayTutorialWidget.Stop();

            // Kills any entrance slide still running, so two tweens never drive the same anchored
            // positions at once.
            KillWifiWarningTweens();

            _textTweener = _textContainer.DOAnchorPosY(_textOffscreenPosition, _textExitValues);
            _airplayWidgetTweener = _airplayTutorialWidget.rectTransform.DOAnchorPosY(_airplayWidgetOffscreenPosition, _airplayWidgetExitValues);
        }
    }

    [ExposeMethodInEditor]
    protected void ExitWifiWarning()
    {
        if (_showingWifiWarning)
        {
            _showingWifiWarning = false;

            // The flag is cleared first because this call re-enters PlayAppropriateAirplayVideo;
            // with the flag false, its ExitWifiWarning call returns at once instead of recursing.
            PlayAppropriateAirplayVideo();

            KillWifiWarningTweens();

            _textTweener = _textContainer.DOAnchorPosY(_textStartPosition, _textEntranceValues);
            _airplayWidgetTweener = _airplayTutorialWidget.rectTransform.DOAnchorPosY(_airplayWidgetStartPosition, _airplayWidgetEntranceValues);
        }
    }

    /// <summary>
    /// The null checks cover the first transition, before any tween has been created.
    /// </summary>
    protected void KillWifiWarningTweens()
    {
        if (_textTweener != null)
        { 
            _textTweener.Kill();
        }

        if (_airplayWidgetTweener != null)
        {
            _airplayWidgetTweener.Kill();
        }
    }
}
