using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shows the envelope, drops the pass into it while scaling it, and plays the slam sound after a
/// delay.
/// </summary>
public class PassSlamController : CustomEffectController
{
    [Header("References")]
    [SerializeField] protected RectTransform _envelopeParentObject;
    [SerializeField] protected RectTransform _envelopeOnscreenPoint;
    [SerializeField] protected RectTransform _envelopeOpenObject;
    [SerializeField] protected RectTransform _passObject;
    [SerializeField] protected RectTransform _passAnimateUpTopPoint;
    [SerializeField] protected RectTransform _passAnimateUpFinalPoint;

    [Header("Settings")]
    [SerializeField] protected float _delayBeforePassSlamSound;
    [SerializeField] protected DOTweenValues _animatePassBackDownValues;
    [SerializeField] protected float _delayBeforeScalePassUp;
    [SerializeField] protected float _scalePassUpTo;
    [SerializeField] protected DOTweenValues _scalePassUpValues;

    protected Sequence _tweenSequence;

    // Inherited from CustomEffectController
    public override void Play()
    {
        // Move the envelope onscreen
        _envelopeParentObject.anchoredPosition = _envelopeOnscreenPoint.GetAdjustedAnchoredPosition(_envelopeParentObject);

        // Activate the pass object and the envelope open object
        _passObject.gameObject.SetActive(true);
        _envelopeOpenObject.gameObject.SetActive(true);

        // Reset the pass object position and scale
        _passObject.anchoredPosition = _passAnimateUpTopPoint.GetAdjustedAnchoredPosition(_passObject);
        // Scale must be reset to one each Play because the scale tween only ever grows it.
        _passObject.localScale = Vector3.one;

        // Play the pass back down
        PassBackDown();
    }

    // Inherited from CustomEffectController
    public override void Reset()
    {
        // Reset values
        _tweenSequence.Kill();
        _passObject.anchoredPosition = _passAnimateUpTopPoint.GetAdjustedAnchoredPosition(_passObject);
        _passObject.localScale = Vector3.one;
    }

    // Inherited from CustomEffectController
    public override void Stop()
    {
        _tweenSequence.Pause();
    }

    // Put the pass back down, and play the VFX/SFX when it gets there
    protected void PassBackDown()
    {
        // Scale, sound and move are all joined, so they run in parallel from time zero; only their
        // own delays stagger them.
        _tweenSequence = DOTween.Sequence();

        // Scale the pass up
        Sequence scalePassUpSeq = DOTween.Sequence().AppendInterval(_delayBeforeScalePassUp);
        scalePassUpSeq.Append(_passObject.DOScale(_scalePassUpTo, _scalePassUpValues));

        _tweenSequence.Join(scalePassUpSeq);

        // Append a pass slam (SFX) with a delay
        _tweenSequence.Join(DOTween.Sequence().AppendInterval(_delayBeforePassSlamSound).AppendCallback(PlayPassSlam));

        // Re-parent the pass
        ReparentPass();

        // Move the pass down
        Sequence moveSeq = DOTween.Sequence().Append(_passObject.DOAnchorPos(_passAnimateUpFinalPoint.GetAdjustedAnchoredPosition(_passObject),
                                                                             _animatePassBackDownValues));
        _tweenSequence.Join(moveSeq);
    }

    // Play the pass slam sound
    protected void PlayPassSlam()
    {
        // Without an audio manager the sound is skipped and the animation still runs.
        if(AudioManager.Singleton() != null)
        {
            AudioManager.Singleton().passPurchase.PassSlam();
        }
    }

    // Re-parent the pass object
    protected void ReparentPass()
    {
        // Moving to the envelope's parent and the last sibling draws the pass above the envelope.
        _passObject.SetParent(_envelopeParentObject.parent);
        _passObject.SetAsLastSibling();
        _passObject.SetAsLastSibling();
    }
}
