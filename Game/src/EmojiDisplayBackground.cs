/*
 * Grows the background to a set height when the emoji display container gains a second row, and
 * tweens it back when that row is removed. Init records the starting height and hooks both
 * container events, so it must run before rows change.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;

public class EmojiDisplayBackground : RectTransformBehaviour
{
    [Header("Animations")]
    [SerializeField]
    protected float _enlargedHeight;
    [SerializeField]
    protected float _resizeTime;

    protected float _originalHeight;

    public void Init()
    {
        _originalHeight = rectTransform.sizeDelta.y;

        //Hook up events from container for row added/removed
        UITyperGameplayScreen display = UITyperGameplayScreen.Doubleton(_displayType);
        display.emojiDisplayContainer.OnSecondRowAdded += Enlarge;
        display.emojiDisplayContainer.OnSecondRowRemoved += Shrink;
    }

    protected void Enlarge()
    {
        // Tweens sizeDelta.y through GetHeight and SetHeight, leaving the width untouched.
        DOTween.To(GetHeight,
            SetHeight,
            _enlargedHeight,
            _resizeTime);
    }

    protected void Shrink()
    {
        DOTween.To(GetHeight,
            SetHeight,
            _originalHeight,
            _resizeTime);
    }

    protected void SetHeight(float height)
    {
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
    }

    protected float GetHeight()
    {
        return rectTransform.sizeDelta.y;
    }

}
