/*
 * Shows a spotlight or a shadow for each of the two sides, A and B.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpotlightController : RectTransformBehaviour
{
    public enum SpotlightConfiguration
    {
        None,
        A,
        B,
        Both
    }
    [Header("References")]
    [SerializeField]
    protected GameObject _spotlightA;
    [SerializeField]
    protected GameObject _shadowA;
    [SerializeField]
    protected GameObject _spotlightB;
    [SerializeField]
    protected GameObject _shadowB;
    [Header("Settings")]
    [SerializeField]
    protected Color _shadowColor;

    /// <summary>
    /// Makes the shadow tinting below happen only on the first SetSpotlight call.
    /// </summary>
    protected bool _shadowsInitialized;

    /// <summary>
    /// Maps the four possible flag combinations onto a SpotlightConfiguration value.
    /// </summary>
    public void SetSpotlight(bool spotlightForA, bool spotlightForB)
    {
        if(!spotlightForA && !spotlightForB)
        {
            SetSpotlight(SpotlightConfiguration.None);
        }
        else if(spotlightForA && !spotlightForB)
        {
            SetSpotlight(SpotlightConfiguration.A);
        }
        else if(!spotlightForA && spotlightForB)
        {
            SetSpotlight(SpotlightConfiguration.B);
        }
        else if(spotlightForA && spotlightForB)
        {
            SetSpotlight(SpotlightConfiguration.Both);
        }
    }

    /// <summary>
    /// Activates this object so it can follow TurnOffSpotlight, and switches off all four children
    /// first. Each case then shows either the spotlight or the shadow for each side.
    /// </summary>
    public void SetSpotlight(SpotlightConfiguration configuration)
    {
        gameObject.SetActive(true);

        _spotlightA.SetActive(false);
        _shadowA.SetActive(false);
        _spotlightB.SetActive(false);
        _shadowB.SetActive(false);

        switch (configuration)
        {
            case SpotlightConfiguration.None:
                _shadowA.gameObject.SetActive(true);
                _shadowB.gameObject.SetActive(true);
                break;
            case SpotlightConfiguration.A:
                _spotlightA.gameObject.SetActive(true);
                _shadowB.gameObject.SetActive(true);
                break;
            case SpotlightConfiguration.B:
                _shadowA.gameObject.SetActive(true);
                _spotlightB.gameObject.SetActive(true);
                break;
            case SpotlightConfiguration.Both:
                _spotlightA.gameObject.SetActive(true);
                _spotlightB.gameObject.SetActive(true);
                break;
            default:
                Debug.LogErrorFormat("Spotlight Configuration {0} has not been set up yet.", configuration.ToString());
                SetSpotlight(SpotlightConfiguration.None);
                break;
        }
        // GetComponentsInChildren without includeInactive returns only Images on active objects.
        // That means the shadow color reaches the root and whichever children the first
        // configuration turned on, and later calls never retint.
        if(!_shadowsInitialized)
        {
            _shadowsInitialized = true;
            Image[] images = GetComponentsInChildren<Image>();
            for(int i = 0; i < images.Length; i++)
            {
                images[i].color = _shadowColor;
            }
        }
    }
    public void TurnOffSpotlight()
    {
        this.gameObject.SetActive(false);
    }
}
