using UnityEngine;

/// <summary>
/// Destroys this object on start when the intended product is an Apple device.
/// </summary>
public class DestroyOnApplePlatforms : RectTransformBehaviour
{
    /// <summary>
    /// Removes this object on start whenever the intended product is an Apple device.
    /// </summary>
    private void Start()
    {
        var prodType = SOLBEZO.GetIntendedProductType();
        
        if (SOLBEZO.IsAppleDevice(prodType))
        {
            Destroy(gameObject);
        }
    }

}
