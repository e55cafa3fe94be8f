/*
 * Drives a group of floating bubbles: each frame it derives one shared drifting offset from Perlin
 * noise and hands it to every bubble, which adds its own wobble on top. Awake picks random noise
 * seeds and passes the shared bubble settings to each bubble's Init, and SetSettings runs Init
 * again with new settings. Per bubble, SendDeltaPosition is called before UpdateBubble, because
 * UpdateBubble uses the offset and then clears it. FadeIn and FadeOut pass straight through to
 * every bubble.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class EmojiCloud : MonoBehaviour
{
    /// <summary>
    /// Tuning handed by reference to every bubble in the cloud; its maxDistance also caps the
    /// combined cloud and bubble offset.
    /// </summary>
    [System.Serializable]
    public class EmojiCloudBubbleSettings
    {
        [Header("Movement Settings")]
        public float maxDistance;
        public float movementSpeed;
    
        [Header("Scale Settings")]
        public float maxScaleChange;
        public float scaleSpeed;

        [Header("Rotation Settings")]
        public float rotationSpeed;

        [Header("Animation Settings")]
        public float fadeTime;
        public Ease fadeEase;
    }

    [Header("Movement Settings")]
    [SerializeField] protected float _maxDistance;
    [SerializeField] protected float _movementSpeed;

    [Header("Emoji Cloud Bubble Settings")]
    [SerializeField] EmojiCloudBubbleSettings _emojiCloudBubbleSettings;

    protected float _horizontalMovementSeed;
    protected float _verticalMovementSeed;

    [Header("References")]
    [SerializeField] protected List<EmojiCloudBubble> _emojiBubbles = new List<EmojiCloudBubble>();

    public EmojiCloudBubbleSettings emojiCloudBubbleSettings => _emojiCloudBubbleSettings;

    protected void Awake()
    {
        // Random rows of the noise field, so x and y drift independently of each other and of
        // other clouds.
        _horizontalMovementSeed = Random.Range(-100.0f, 100.0f);
        _verticalMovementSeed = Random.Range(-100.0f, 100.0f);

        for (int i = 0; i < _emojiBubbles.Count; i++)
        {
            _emojiBubbles[i].Init(_emojiCloudBubbleSettings);
        }
    }
    
    protected void Update()
    {
        Vector2 deltaAnchorPos = Vector2.zero;

        // PerlinNoise gives roughly 0..1, which this maps to about -_maxDistance.._maxDistance;
        // e.g. noise 0.75 with _maxDistance 20 gives (0.25)*2*20 = 10.
        deltaAnchorPos.x = (Mathf.PerlinNoise(Time.time * _movementSpeed, _horizontalMovementSeed) - 0.5f) * 2.0f * _maxDistance;
        deltaAnchorPos.y = (Mathf.PerlinNoise(Time.time * _movementSpeed, _verticalMovementSeed) - 0.5f) * 2.0f * _maxDistance;

        for (int i = 0; i < _emojiBubbles.Count; i ++)
        {
            _emojiBubbles[i].SendDeltaPosition(deltaAnchorPos);
            _emojiBubbles[i].UpdateBubble();
        }
    }

    public void SetSettings(EmojiCloudBubbleSettings settings)
    {
        _emojiCloudBubbleSettings = settings;

        for (int i = 0; i < _emojiBubbles.Count; i++)
        {
            _emojiBubbles[i].Init(settings);
        }
    }

    public void FadeIn()
    {
        for (int i = 0; i < _emojiBubbles.Count; i++)
        {
            _emojiBubbles[i].FadeIn();
        }
    }

    public void FadeOut(bool fadeImmediately = false)
    {
        for (int i = 0; i < _emojiBubbles.Count; i++)
        {
            _emojiBubbles[i].FadeOut(fadeImmediately);
        }
    }
}
