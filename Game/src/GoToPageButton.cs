/*
 * Button that asks the ConnectionPageManager singleton to move to _pageToGoTo with _transitionType
 * when the referenced UI button is clicked; the click listener is added in Start.
 */
#region Namespaces
using UnityEngine;
#endregion

/// <summary>
/// Class that handles a button for navigating between pages
/// </summary>
public class GoToPageButton : RectTransformBehaviour
{
    #region Structs
    #endregion

    #region Public Properties
    #endregion

    #region Protected Properties
    ///////////// References
    [Header("References")]

    [SerializeField]
    protected UnityEngine.UI.Button _button;

    ///////////// Settings
    [Header("Settings")]

    [SerializeField]
    protected ConnectionPageType _pageToGoTo;

    [SerializeField]
    protected ConnectionPageTransitionType _transitionType;

    #endregion 

    #region Public Methods
    #endregion

    #region Protected Methods

    private void Start()
    {
        _button.onClick.AddListener(() => HandleButtonClicked());
    }

    protected void HandleButtonClicked()
    {
        // Page and transition come from serialized fields, so one script serves every navigation
        // button.
        ConnectionPageManager.Singleton().GoToPage(_pageToGoTo, _transitionType);
    }
    #endregion
}
