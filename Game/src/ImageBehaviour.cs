/*
 * Gives typed access to the Image on the same object; CacheImageReference fills the hidden
 * serialized field on demand.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image), typeof(RectTransform))]
public class ImageBehaviour : RectTransformBehaviour
{
    #region members
    [SerializeField, HideInInspector] protected Image _image;
    #endregion

    #region properties
    public Image image { get { return _image; } }
    #endregion

    #region initialization
    public void CacheImageReference()
    {
        // Only looks the component up when the field is still empty.
        if(_image == null)
            _image = gameObject.GetComponent<Image>();
    }
    #endregion
}
