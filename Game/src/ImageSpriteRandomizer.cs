using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picks one random sprite from the list on Start.
/// </summary>
public class ImageSpriteRandomizer : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected Image _image;
    [SerializeField] protected bool _setNativeSizeOnStart;

    [Header("Settings")]
    [SerializeField] protected List<Sprite> _spriteOptions = new List<Sprite>();

    // Function called by Monobehaviour
    void Start()
    {
        // Grab a random sprite
        _image.sprite = _spriteOptions[Random.Range(0, _spriteOptions.Count)];

        // set native size if we need to
        if (_setNativeSizeOnStart)
        {
            _image.SetNativeSize();
        }
    }
}
