/*
 * Keeps a rect fixed in world space while it is shown under a mask. The first SetMask records the
 * rect's position and original parent; LateUpdate then pins the position every frame until
 * DetachMask hides the rect and returns it to that parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class StationaryMaskedRect : RectTransformBehaviour
{
    protected Transform _originalParent;
    protected Vector3 _stationaryPos;
    protected bool _currentlyMasked;
    protected bool _initialized;

    protected void Init()
    {
        _initialized = true;
        // Captured only on the first SetMask, so later masks all reuse this position.
        _stationaryPos = rectTransform.position;
        _originalParent = transform.parent;
    }

    private void LateUpdate()
    {
        if(_currentlyMasked)
        {
            rectTransform.position = _stationaryPos;
        }
    }

    public void SetMask(Mask mask)
    {
        if(!_initialized)
        {
            Init();
        }
        
        gameObject.SetActive(true);

        _currentlyMasked = true;
        rectTransform.SetParent(mask.transform);
    }

    public void DetachMask()
    {
        gameObject.SetActive(false);

        rectTransform.SetParent(_originalParent);
        _currentlyMasked = false;
    }
}
