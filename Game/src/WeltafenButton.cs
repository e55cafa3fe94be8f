/*
 * Drives the Weltafen button: Init wires its click to open Weltafen through VsUI and caches the
 * Image on its nested art child. RefreshAppearance then picks one of four sprites from pass state
 * and sign-in state. Init must run before the other two methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeltafenButton : MonoBehaviour, IVersusWeltafenUIElement
{
    #region Public Attributes

    public Sprite freeButtonSprite;
    public Sprite freeButtonSprite_LoggedIn;
    public Sprite passholderButtonSprite;
    public Sprite passholderButtonSprite_LoggedIn;
    #endregion Public Attributes

    #region Private Attributes

    private NavigationButton _navigationButton;
    private Image _buttonImage;
    private GameObject _gameObject;
    #endregion Private Attributes


    #region Private Methods

    #endregion


    #region IVersusWeltafenUIElement implementation

    public void Init()
    {
        _navigationButton = gameObject.GetComponent<NavigationButton>();

        // Init adds a listener each call, so calling it twice opens Weltafen twice per click.
        _navigationButton.onClick.AddListener(Button_Weltafen);
        // The art Image lives two levels down, at PackButtonMask/PackButtonArt, not on this
        // object; transform.Find returns null if either child is renamed.
        Transform buttonMask = transform.Find("PackButtonMask");
        Transform buttonArt = buttonMask.Find("PackButtonArt");

        _buttonImage = buttonArt.GetComponent<Image>();
        _gameObject = gameObject;
    }

    public void Button_Weltafen()
    {
        Weltafen.VsUI.Singleton.OpenWeltafen();
    }

    /// <summary>
    /// Pass state picks the sprite pair and sign-in state picks within it. Example: with no pass
    /// but fully signed in, the button gets freeButtonSprite_LoggedIn.
    /// </summary>
    public void RefreshAppearance()
    {
        bool hasPass = PassManager.Singleton().HasActivePass();
        bool loggedIn = Weltafen.VersusManager.Singleton.IsFullySignedIn;

        if (hasPass)
        {
            if (loggedIn)
            {
                _buttonImage.sprite = passholderButtonSprite_LoggedIn;
            }
            else
            {
                _buttonImage.sprite = passholderButtonSprite;
            }
        }
        else
        {
            if (loggedIn)
            {
                _buttonImage.sprite = freeButtonSprite_LoggedIn;
            }
            else
            {
                _buttonImage.sprite = freeButtonSprite;
            }
        }
    }

    /// <summary>
    /// Unlike the banner, only this object is toggled.
    /// </summary>
    public void SetActive(bool bIsActive)
    {
        if (_gameObject.activeSelf != bIsActive)
            _gameObject.SetActive(bIsActive);
    }
    #endregion
}
