/*
 * Wraps one TextMeshPro letter. It sets the character, returns move and scale tweens on its rect
 * transform for a caller's sequence to own, and fades its text. For a space, the text and canvas
 * renderer are destroyed, after which Fade does nothing while moving and scaling still work.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;

public class LunchboxOutlineText : MonoBehaviour
{
    [SerializeField]
    protected TextMeshProUGUI _text;
    protected RectTransform _rectTransform;

    protected void Awake()
    {
        // The rect transform is cached here so it stays usable after _text is destroyed and set to
        // null for a space.
        _rectTransform = _text.rectTransform;
    }

    public void SetTextValue(string s)
    {
        _text.text = s;


        if (_text.text == " ")
        {
            // Remove the canvas renderer and text since they're not needed.
            CanvasRenderer cr = _text.canvasRenderer;
            Destroy(_text);
            Destroy(cr);
            _text = null;
        }
    }

    public void SetScale(float scale)
    {
        _rectTransform.localScale = new Vector3(scale, scale, scale);
    }

    public Tweener StartTranslation(Vector2 finalPosition, float duration)
    {
        return _rectTransform.DOAnchorPos(finalPosition, duration);
    }

    public Tweener StartScale(float endScale, float duration)
    {
        return _rectTransform.DOScale(endScale, duration);
    }

    public void Fade(float targetAlpha, float time, Ease ease)
    {
        if (_text != null)
        {
            _text.DOFade(targetAlpha, time).SetEase(ease);
        }
    }
}
