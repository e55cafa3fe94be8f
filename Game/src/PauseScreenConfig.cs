/*
 * Holds the inspector-edited texts for pause-screen alerts: end round, forfeit, disconnect, reset,
 * quit, data deletion, cache clearing, tutorial skip, exit, new game and restore purchases. Each
 * text is exposed read-only. AlertPopup builds an alert state from one of these texts and a
 * confirm action, then pushes it onto the screen-flow state machine returned for the given
 * display. Singleton() returns the instance set in Awake, which is null before any Awake and the
 * most recently awakened one if several exist.
 */
using UnityEngine;

public class PauseScreenConfig : MonoBehaviour
{
    [Header("Text for Popups")] 
    [SerializeField] protected PopupInfo _endRoundPopup;
    [HideInInspector]
    public PopupInfo endRoundPopup
    {
        get { return _endRoundPopup; }
    }

    [SerializeField] protected PopupInfo _competitiveModeForfeitRoundPopup;
    [HideInInspector]
    public PopupInfo competitiveModeForfeitRoundPopup
    {
        get { return _competitiveModeForfeitRoundPopup; }
    }

    [SerializeField] protected PopupInfo _disconnectPopup;
    [HideInInspector]
    public PopupInfo disconnectPopup
    {
        get { return _disconnectPopup; }
    }

    [SerializeField] protected PopupInfo _groupResetPopup;
    [HideInInspector]
    public PopupInfo groupResetPopup
    {
        get { return _groupResetPopup; }
    }

    [SerializeField] protected PopupInfo _quitAppPopup;
    [HideInInspector]
    public PopupInfo quitAppPopup
    {
        get { return _quitAppPopup; }
    }

    [SerializeField] protected PopupInfo _deleteCompetitiveModeDataPopup;
    [HideInInspector]
    public PopupInfo deleteCompetitiveModeDataPopup { get { return _deleteCompetitiveModeDataPopup; } }

    [SerializeField] protected PopupInfo _clearPhraseCachePopup;
    [HideInInspector]
    public PopupInfo clearPhraseCachePopup { get { return _clearPhraseCachePopup; } }

    [SerializeField] protected PopupInfo _skipTutorialVideoPopup;

    [HideInInspector]
    public PopupInfo skipTutorialVideoPopup
    {
        get { return _skipTutorialVideoPopup; }
    }

    [SerializeField] protected PopupInfo _exitCompetitiveModePopup;
    [HideInInspector]
    public PopupInfo exitCompetitiveModePopup
    {
        get { return _exitCompetitiveModePopup; }
    }

    [SerializeField] protected PopupInfo _newGameCompetitiveModePopup;
    [HideInInspector]
    public PopupInfo newGameCompetitiveModePopup
    {
        get { return _newGameCompetitiveModePopup; }
    }

    [SerializeField] protected PopupInfo _restorePurchasesPopup;
    [HideInInspector]
    public PopupInfo restorePurchasesPopup { get { return _restorePurchasesPopup; } }

    protected static PauseScreenConfig _singleton;

    protected void Awake()
    {
        _singleton = this;
    }

    /// <summary>
    /// The lambda calls yesAction only when it is itself invoked, so a null yesAction raises no
    /// error here; it fails only when the alert invokes the delegate.
    /// </summary>
    public static void AlertPopup(SOLBEZODisplayType displayType, PopupInfo popupInfo, System.Action yesAction)
    {
        ScreenFlowStateAlertPopup alertState = new ScreenFlowStateAlertPopup(popupInfo, delegate { yesAction(); });
        // The alert goes onto the state machine for displayType, so the same popup text can be
        // shown on either display.
        ScreenFlowStateMachine.Doubleton(displayType).PushState(alertState);
    }

    public static PauseScreenConfig Singleton()
    {
        return _singleton;
    }

    /// <summary>
    /// Serializable so each popup's description and its yes and no button labels can be edited per
    /// field in the inspector.
    /// </summary>
    [System.Serializable]
    public class PopupInfo
    {
        public string descriptionText;
        public string yesText;
        public string noText;
    }
}
