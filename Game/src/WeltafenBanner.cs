/*
 * Sets the banner's sprite to a free or a passholder version, depending on whether PassManager
 * reports an active pass. It shows or hides the banner together with a scene object found by name.
 * Init must run first, since the other methods use the references it caches.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeltafenBanner : MonoBehaviour, IVersusWeltafenUIElement
{
    #region Public Attributes

    public Sprite freeBannerSprite;
    public Sprite passholderBannerSprite;
    #endregion Public Attributes

    #region Private Attributes

    private Image _bannerImage;
    private GameObject _gameObject;

    private GameObject _weltafenBannerContainerFree;
    #endregion Private Attributes


    #region Private Methods

    #endregion


    #region IVersusWeltafenUIElement implementation

    public void Init()
    {
        _bannerImage = gameObject.GetComponent<Image>();
        _gameObject = gameObject;

        // GameObject.Find returns only active objects, so the container must be active when Init
        // runs.
        _weltafenBannerContainerFree = GameObject.Find("WeltafenBannerContainerFree");
    }

    public void RefreshAppearance()
    {
        bool hasPass = PassManager.Singleton().HasActivePass();

        if (hasPass)
        {
            _bannerImage.sprite = passholderBannerSprite;
        }
        else
        {
            _bannerImage.sprite = freeBannerSprite;
        }
    }

    public void SetActive(bool bIsActive)
    {
        // Checking activeSelf first avoids calling SetActive when the state already matches.
        if (_gameObject.activeSelf != bIsActive)
            _gameObject.SetActive(bIsActive);

        if (_weltafenBannerContainerFree.activeSelf != bIsActive)
            _weltafenBannerContainerFree.SetActive(bIsActive);
    }
    #endregion
}
