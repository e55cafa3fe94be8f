using UnityEngine;

// Layout helpers for RectTransforms; each can also be called as an extension method.
public static class RectTransformHelper
{
    private static readonly Vector2 CENTER = new Vector2(0.5f, 0.5f);

    // The anchoredPosition that puts mover's pivot on target's pivot, whatever parents and anchors
    // the two have.
    public static Vector2 GetAdjustedAnchoredPosition(this RectTransform target, RectTransform mover)
    {
        Transform moverParent = mover.parent;
        Vector3 targetInMoverSpace = moverParent != null ? moverParent.InverseTransformPoint(target.position) : target.position;
        return mover.anchoredPosition + (Vector2)(targetInMoverSpace - mover.localPosition);
    }

    // Gives target source's anchors, pivot, size and position (and with copyRotationAndScale its
    // rotation and scale). With setParent target first moves under source's parent, so the copied
    // values place it where source is.
    public static void CopyFromRectTransform(this RectTransform target, RectTransform source, bool setParent = true, bool copyRotationAndScale = true)
    {
        if (setParent)
        {
            target.SetParent(source.parent, false);
        }

        target.anchorMin = source.anchorMin;
        target.anchorMax = source.anchorMax;
        target.pivot = source.pivot;
        target.sizeDelta = source.sizeDelta;
        target.anchoredPosition = source.anchoredPosition;

        if (copyRotationAndScale)
        {
            target.localRotation = source.localRotation;
            target.localScale = source.localScale;
        }
    }

    // A new object without a parent, laid out like rectTransform; the caller parents it.
    public static RectTransform GetCopyOfRectTransform(RectTransform rectTransform)
    {
        RectTransform copy = new GameObject(rectTransform.name).AddComponent<RectTransform>();
        copy.CopyFromRectTransform(rectTransform, false, true);
        return copy;
    }

    // Stretches rectTransform over its parent, after moving it under parent when one is given.
    public static void StretchToFillParent(this RectTransform rectTransform, RectTransform parent = null)
    {
        if (parent != null)
        {
            rectTransform.SetParent(parent, false);
        }

        rectTransform.anchorMin = Vector2.zero;
        rectTransform.anchorMax = Vector2.one;
        rectTransform.offsetMin = Vector2.zero;
        rectTransform.offsetMax = Vector2.zero;
    }

    public static void CenterPivotAndAnchors(RectTransform rectTransform)
    {
        rectTransform.anchorMin = CENTER;
        rectTransform.anchorMax = CENTER;
        rectTransform.pivot = CENTER;
    }

    // Anchors that are not already one point at the centre become one.
    public static void CenterAnchorsAsNeeded(RectTransform rectTransform)
    {
        if (rectTransform.anchorMin != CENTER || rectTransform.anchorMax != CENTER)
        {
            rectTransform.anchorMin = CENTER;
            rectTransform.anchorMax = CENTER;
        }
    }

    public static void CenterPivot(RectTransform rectTransform)
    {
        rectTransform.pivot = CENTER;
    }

    // Scales child evenly to container's size: CappedFill fits it inside (the smaller ratio),
    // ExpandedFill covers the whole container (the larger ratio).
    public static void UniformScaleToFill(RectTransform child, RectTransform container, UniformScaleMode scaleMode)
    {
        Rect childRect = child.rect;
        Rect containerRect = container.rect;
        if (childRect.width <= 0f || childRect.height <= 0f)
        {
            return;
        }

        float widthRatio = containerRect.width / childRect.width;
        float heightRatio = containerRect.height / childRect.height;
        float scale = scaleMode == UniformScaleMode.ExpandedFill ? System.Math.Max(widthRatio, heightRatio) : System.Math.Min(widthRatio, heightRatio);
        child.localScale = new Vector3(scale, scale, child.localScale.z);
    }
}
