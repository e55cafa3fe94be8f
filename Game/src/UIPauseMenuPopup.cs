/*
 * Builds a sliding pause menu popup. On entry it caches its state as the pause-menu base type and
 * collects the PauseScreenWidget components under widgetContainer, initializing each with this
 * popup and its display type. It also fills the optional version and user ID labels and shows the
 * menu-button exit prompt only on AppleTV products. Widgets are initialized again on every
 * EnableScreen, and on exit player prefs are saved if they are dirty.
 */
using System.Collections.ObjectModel;
using TMPro;
using UnityEngine;

public class UIPauseMenuPopup : UISlidingPopup
{
    protected ScreenFlowStatePauseMenuPopupBase _pauseMenuBaseScreenFlowState;
    public ScreenFlowStatePauseMenuPopupBase pauseMenuBaseScreenFlowState { get { return _pauseMenuBaseScreenFlowState; } }

    [SerializeField] protected PauseScreenWidget[] _pauseScreenWidgets = default;
    /// <summary>
    /// Each access makes a new read-only wrapper around the current array. A wrapper made before
    /// EnterScreen replaces the array keeps the old one.
    /// </summary>
    public ReadOnlyCollection<PauseScreenWidget> pauseScreenWidgets { get { return new ReadOnlyCollection<PauseScreenWidget>(_pauseScreenWidgets); } }
    public RectTransform widgetContainer;
    public SelectableFeedbackGridHelper selectableFeedbackGridHelper;
    [SerializeField] protected RectTransform _appleTVMenuButtonExitPrompt = default;
    [SerializeField] protected TextMeshProUGUI _appVersionText = default;
    [SerializeField] protected TextMeshProUGUI _userIdText = default;

    //The screen flow state has weird behavior from screen flow state machine with
    //respect to entering screen, so use for UserData Pause Menu popup

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        // Null when the state is not a ScreenFlowStatePauseMenuPopupBase.
        _pauseMenuBaseScreenFlowState = _screenFlowState as ScreenFlowStatePauseMenuPopupBase;

        // The serialized array is replaced by whatever widgets sit under the container at entry.
        _pauseScreenWidgets = widgetContainer.GetComponentsInChildren<PauseScreenWidget>();

        if (_appVersionText != null)
        {
            _appVersionText.text = "VERSION " + ApplicationHelper.GetAppVersion();
        }

        if(_userIdText != null)
        {
            _userIdText.text = "USER ID\n" + AnalyticsManager.Singleton().GetUserID();
        }

        InitializeAllPauseScreenWidgets();

        if (selectableFeedbackGridHelper != null)
        {
            // Runs after the widgets are initialized, so the grid helper sees the finished
            // children.
            selectableFeedbackGridHelper.ProcessChildrenChanged();
        }

        if(SOLBEZO.GetIntendedProductType() == SOLBEZOProductType.AppleTV)
        {
            if(_appleTVMenuButtonExitPrompt != null)
            {
                _appleTVMenuButtonExitPrompt.gameObject.SetActive(true);
            }
        }
        else
        {
            if(_appleTVMenuButtonExitPrompt != null)
            {
                _appleTVMenuButtonExitPrompt.gameObject.SetActive(false);
            }
        }
    }

    public override void ExitScreen()
    {
        base.ExitScreen();

        //When pause is closed, just save immediately.
        PlayerPrefsHelper.SavePlayerPrefsIfDirty();
    }

    public override void EnableScreen()
    {
        base.EnableScreen();

        InitializeAllPauseScreenWidgets();
    }

    protected void InitializeAllPauseScreenWidgets()
    {
        for (int widget = 0; widget < _pauseScreenWidgets.Length; widget++)
        {
            _pauseScreenWidgets[widget].Initialize(this, _displayType);
        }
    }
}
