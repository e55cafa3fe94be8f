/*
 * Scales a child RectTransform uniformly to fill this one in the configured mode, once in Awake
 * and again whenever this rect's size changes. ExecuteInEditMode makes it run in the editor as
 * well.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[ExecuteInEditMode]
public class UniformScaleFiller : UIBehaviour
{
    [HideInInspector]
    [SerializeField] public RectTransform rectTransform = null;

    [SerializeField] protected RectTransform _childRectToScale = null;
    [SerializeField] protected UniformScaleMode _scaleMode;

    public RectTransform childRectToScale
    {
        get
        {
            return _childRectToScale;
        }
    }

    protected override void Awake()
    {
        CacheRectTransform();
        DoUniformScale();
        if (Application.isPlaying)
        {
            // The base Awake runs only in play mode, while caching and scaling also run in edit
            // mode.
            base.Awake();
        }
    }

    protected override void OnRectTransformDimensionsChange()
    {
        DoUniformScale();
        base.OnRectTransformDimensionsChange();
    }

    public void DoUniformScale()
    {
        // Does nothing until both rects are assigned.
        if (rectTransform != null && _childRectToScale != null)
        {
            RectTransformHelper.UniformScaleToFill(_childRectToScale, rectTransform, _scaleMode);
        }
    }

    public void CacheRectTransform()
    {
        // Fetches the component only when the field is unset, and the hidden serialized reference
        // keeps it after that.
        if (rectTransform == null)
        {
            rectTransform = base.gameObject.GetComponent<RectTransform>();
        }
    }

}
