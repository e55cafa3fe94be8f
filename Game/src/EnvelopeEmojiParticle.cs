/*
 * Floats an emoji upward with a sideways sine sway and hides it once its lifetime runs out;
 * callers set the public fields and position, then call Activate to start it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnvelopeEmojiParticle : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected Image _emojiImage;

    [HideInInspector] public float lifetime;
    [HideInInspector] public float verticalSpeed;
    [HideInInspector] public float horizontalSinAmplitude;
    [HideInInspector] public float horizontalSinFrequency;

    protected float _originalAnchoredPosX;

    // Function called by Monobehaviour
    private void Update()
    {
        // Move up
        Vector2 curAnchoredPos = rectTransform.anchoredPosition;
        // The sway phase follows the global Time.time, so x can jump away from the cached centre
        // on the first frame.
        curAnchoredPos.x = _originalAnchoredPosX + (Mathf.Sin(Time.time * horizontalSinFrequency) * horizontalSinAmplitude);
        curAnchoredPos.y += Time.deltaTime * verticalSpeed;
        rectTransform.anchoredPosition = curAnchoredPos;

        // Check lifetime
        lifetime -= Time.deltaTime;
        if(lifetime <= 0)
        {
            gameObject.SetActive(false);
        }
    }

    public void SetImage(Sprite sprite)
    {
        _emojiImage.sprite = sprite;
    }

    public void Activate()
    {
        _originalAnchoredPosX = rectTransform.anchoredPosition.x;
        // A negative lifetime becomes 0, so the particle hides on its first Update.
        lifetime = Mathf.Clamp(lifetime, 0f, 9999f);
        gameObject.SetActive(true);
    }
}
