/*
 * Shows the menu instructions object only when the intended product type is X1; on any other
 * product Start destroys this whole GameObject, so the widget and its children are removed rather
 * than hidden.
 */
#region Namespaces
using UnityEngine;
#endregion

/// <summary>
/// Class that shows the X1 remote, if on an X1
/// </summary>
public class MenuInstructionsX1 : RectTransformBehaviour
{
    #region Public Properties
    #endregion

    #region Protected Properties
    [Header("References")]

    [SerializeField]
    protected GameObject _menuInstructionsObject;
    #endregion 

    #region Public Methods
    #endregion

    #region Protected Methods

    private void Start()
    {
        if (SOLBEZO.GetIntendedProductType() == SOLBEZOProductType.X1)
        {
            _menuInstructionsObject.gameObject.SetActive(true);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    #endregion
}
