/*
 * Animates one bubble around its resting pose. Its position wobbles by Perlin noise plus an offset
 * pushed in by the owning cloud, its scale pulses around its starting size, and its z rotation
 * spins steadily. Init captures the resting position and scale, and it has to run before
 * UpdateBubble, FadeIn or FadeOut, which all read the stored settings. Fades tween the Image alpha
 * through DOTween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EmojiCloudBubble : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected Image _bubbleImage;

    protected EmojiCloud.EmojiCloudBubbleSettings _settings;

    protected Vector2 _originalAnchoredPos;
    protected float _originalScale;

    protected float _horizontalMovementSeed;
    protected float _verticalMovementSeed;
    protected float _scaleSeed;

    protected Vector2 _tempDeltaAnchoredPos;

    public void Init(EmojiCloud.EmojiCloudBubbleSettings settings)
    {
        _settings = settings;

        // The current pose becomes the rest point that all later offsets are measured from.
        _originalAnchoredPos = rectTransform.anchoredPosition;
        _horizontalMovementSeed = Random.Range(-100.0f, 100.0f);
        _verticalMovementSeed = Random.Range(-100.0f, 100.0f);

        // Only the x scale is taken, because scale is applied uniformly afterwards.
        _originalScale = transform.localScale.x;
        _scaleSeed = Random.Range(-100.0f, 100.0f);
    }

    public void SetSettings(EmojiCloud.EmojiCloudBubbleSettings settings)
    {
        _settings = settings;
    }

    public void SendDeltaPosition(Vector2 deltaPosition)
    {
        _tempDeltaAnchoredPos = deltaPosition;
    }

    public void UpdateBubble()
    {
        Vector2 deltaAnchoredPos = Vector2.zero;
        deltaAnchoredPos.x = (Mathf.PerlinNoise(Time.time * _settings.movementSpeed, _horizontalMovementSeed) - 0.5f) * 2.0f * _settings.maxDistance;
        deltaAnchoredPos.y = (Mathf.PerlinNoise(Time.time * _settings.movementSpeed, _verticalMovementSeed) - 0.5f) * 2.0f * _settings.maxDistance;
        // The cloud offset is added and the sum is clamped to maxDistance; e.g. own (10,0) plus
        // cloud (30,0) with maxDistance 25 ends at (25,0).
        deltaAnchoredPos = Vector2.ClampMagnitude(deltaAnchoredPos + _tempDeltaAnchoredPos, _settings.maxDistance);

        rectTransform.anchoredPosition = _originalAnchoredPos + deltaAnchoredPos;
        // Cleared so that a frame without SendDeltaPosition gets no stale cloud offset.
        _tempDeltaAnchoredPos = Vector2.zero;

        // E.g. base 1, maxScaleChange 0.1 and noise 0.3 give 1 + (-0.4)*0.1 = 0.96.
        float scale = _originalScale + ((Mathf.PerlinNoise(Time.time * _settings.scaleSpeed, _scaleSeed) - 0.5f) * 2.0f * _settings.maxScaleChange);
        transform.localScale = new Vector3(scale, scale, scale);

        // Adds rotationSpeed degrees per second, so the bubble keeps spinning instead of swinging
        // back and forth.
        transform.localEulerAngles += new Vector3(0.0f, 0.0f, _settings.rotationSpeed * Time.deltaTime);
    }

    public void FadeIn()
    {
        _bubbleImage.DOFade(1.0f, _settings.fadeTime).SetEase(_settings.fadeEase);
    }
    
    public void FadeOut(bool fadeImmediately = false)
    {
        if (fadeImmediately)
        {
            // A zero-length tween makes the bubble invisible at once, with no visible fade.
            _bubbleImage.DOFade(0.0f, 0.0f).SetEase(_settings.fadeEase);
        }
        else
        {
            _bubbleImage.DOFade(0.0f, _settings.fadeTime).SetEase(_settings.fadeEase);
        }
    }
}
