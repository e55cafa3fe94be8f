/*
 * Keeps a quit button only on personal computers: Start activates it and wires its click to
 * ApplicationHelper.Quit, while on any other device it destroys the GameObject this component sits
 * on.
 */
#region Namespaces
using UnityEngine;
using UnityEngine.UI;
#endregion

/// <summary>
/// Class that handles quitting the game
/// </summary>
public class QuitButton : RectTransformBehaviour
{
    #region Public Properties
    #endregion

    #region Protected Properties
    [Header("References")]

    [SerializeField]
    protected Button _quitButton;

    #endregion 

    #region Public Methods
    #endregion

    #region Protected Methods

    private void Start()
    {
        if (SOLBEZO.IsPersonalComputer())
        {
            _quitButton.gameObject.SetActive(true);

            _quitButton.onClick.AddListener(ApplicationHelper.Quit);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    #endregion
}
