/*
 * Plays a DOTween scale shake when the element is clicked and then raises OnTapped; DoBounce can
 * also be called directly.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TapBounce : RectTransformBehaviour, IPointerClickHandler
{
    [SerializeField] protected float _duration = 0.5f;
    [SerializeField] protected float _strength = 0.25f;
    [SerializeField] protected int _vibrato = 10;
    [SerializeField] protected float _randomness = 45;
    [SerializeField] protected bool _fadeOut = true;

    protected Vector3 _cachedDefaultSize;
    protected bool _hasCachedDefaultSize;
    protected Tweener _shakeTween;
    
    public UnityEvent OnTapped = new UnityEvent();

    public void OnPointerClick(PointerEventData pointerEventData) // Triggered by clicking this object.
    {
        DoBounce();
        
        OnTapped.Invoke();
    }

    public void DoBounce()
    {
        // Killing the running shake lets a rapid tap restart it instead of stacking tweens.
        if (_shakeTween != null)
        {
            _shakeTween.Kill();
        }

        // The first call records the resting scale, and later calls restore it first, so an
        // interrupted shake never leaves a shaken size that becomes the new base.
        if (!_hasCachedDefaultSize)
        {
            _cachedDefaultSize = rectTransform.localScale;
            _hasCachedDefaultSize = true;
        }
        else
        {
            rectTransform.localScale = _cachedDefaultSize;
        }

        _shakeTween = rectTransform.DOShakeScale(_duration, _strength, _vibrato, _randomness, _fadeOut);
    }
}
