/*
 * Relays presses on five platform help buttons to public actions that another object subscribes
 * to. EnterScreen attaches the button handlers and ExitScreen detaches the same ones, so listeners
 * do not pile up across visits.
 */
using UnityEngine;

/// <summary>
/// Help popup to list our the help for each platform.
/// </summary>
public class UIConnectionHelpPopup : UISlidingPopup
{
    [Header("Buttons")]
    [SerializeField]
    protected GeneralButton _iOSHelpButton = null;
    [SerializeField]
    protected GeneralButton _appleTV4HelpButton = null;
    [SerializeField]
    protected GeneralButton _chromecastHelpButton = null;
    [SerializeField]
    protected GeneralButton _airplayHelpButton = null;
    [SerializeField]
    protected GeneralButton _macHelpButton = null;

    /// <summary>
    /// Each action starts as an empty delegate, so a press with no subscriber runs nothing instead
    /// of throwing a null reference. Subscribers add themselves with +=, and the handlers below
    /// only invoke the action.
    /// </summary>
    public System.Action OnIOSHelpPressed = delegate { };
    public System.Action OnAppleTV4HelpPressed = delegate { };
    public System.Action OnChromecastHelpPressed = delegate { };
    public System.Action OnAirplayHelpPressed = delegate { };
    public System.Action OnMacHelpButtonPressed = delegate { };

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        _iOSHelpButton.onClick.AddListener(HandleIOSHelpButtonPressed);
        _appleTV4HelpButton.onClick.AddListener(HandleAppleTV4HelpButtonPressed);
        _chromecastHelpButton.onClick.AddListener(HandleChromecastHelpButtonPressed);
        _airplayHelpButton.onClick.AddListener(HandleAirplayHelpButtonPressed);
        _macHelpButton.onClick.AddListener(HandleMacHelpButtonPressed);
    }

    public override void ExitScreen()
    {
        // RemoveListener matches the same method groups that EnterScreen added, so leaving and
        // re-entering the popup keeps one listener per button.
        _iOSHelpButton.onClick.RemoveListener(HandleIOSHelpButtonPressed);
        _appleTV4HelpButton.onClick.RemoveListener(HandleAppleTV4HelpButtonPressed);
        _chromecastHelpButton.onClick.RemoveListener(HandleChromecastHelpButtonPressed);
        _airplayHelpButton.onClick.RemoveListener(HandleAirplayHelpButtonPressed);
        _macHelpButton.onClick.RemoveListener(HandleMacHelpButtonPressed);

        base.ExitScreen();
    }

    /// <summary>
    /// Forwarded as-is: the popup itself does not decide which help screen opens next.
    /// </summary>
    protected void HandleIOSHelpButtonPressed()
    {
        OnIOSHelpPressed();
    }

    protected void HandleAppleTV4HelpButtonPressed()
    {
        OnAppleTV4HelpPressed();
    }

    protected void HandleChromecastHelpButtonPressed()
    {
        OnChromecastHelpPressed();
    }

    protected void HandleAirplayHelpButtonPressed()
    {
        OnAirplayHelpPressed();
    }

    protected void HandleMacHelpButtonPressed()
    {
        OnMacHelpButtonPressed();
    }
}
