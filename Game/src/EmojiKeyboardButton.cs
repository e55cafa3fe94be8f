/*
 * Keyboard button that can pulse by looping its scale back and forth toward _animateToScale
 * indefinitely. EndPulsing kills that loop and eases the button back to scale one over
 * _animateOutTime.
 */
using DG.Tweening;

public class EmojiKeyboardButton : EmojiButton
{
    [UnityEngine.Header("Pulse Animation")]
    [UnityEngine.SerializeField] protected float _animateToScale;
    [UnityEngine.SerializeField] protected float _animateLoopTime;
    [UnityEngine.SerializeField] protected float _animateOutTime;

    protected Tweener _pulseTween;

    public void BeginPulsing()
    {
        UnityEngine.Vector3 newScale = new UnityEngine.Vector3(_animateToScale, _animateToScale, _animateToScale);
        _pulseTween = rectTransform.DOScale(newScale, _animateLoopTime).SetLoops(-1, LoopType.Yoyo);
    }

    public void EndPulsing()
    {
        _pulseTween.Kill(true);
        rectTransform.DOScale(UnityEngine.Vector3.one, _animateOutTime);
    }
}
