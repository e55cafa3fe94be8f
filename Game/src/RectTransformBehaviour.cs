using DG.Tweening;
using UnityEngine;

/// <summary>
/// Simple class for abstracting out having to manually determine what the RectTransform, mostly so we don't have to calc it for every cached value.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public abstract class RectTransformBehaviour : MonoBehaviour
{
    [HideInInspector]
    [SerializeField] private RectTransform _rectTransform;

    protected SOLBEZODisplayType _displayType;
    protected UIScreen _parentUIScreen;

    public RectTransform rectTransform { get { return _rectTransform; } }

    protected virtual void Awake()
    {
        CacheRectTransform();
    }

    /// <summary>
    /// Public so the reference can be filled in before Awake; when it is already serialized the
    /// lookup is skipped.
    /// </summary>
    public void CacheRectTransform()
    {
        if (_rectTransform == null)
        {
            _rectTransform = gameObject.GetComponent<RectTransform>();
        }
    }

    public void SetDisplayType(SOLBEZODisplayType myDisplayType)
    {
        _displayType = myDisplayType;
    }

    /// <summary>
    /// Registers a tween to kill if this screen it exited before the tween is expected to complete.
    /// </summary>
    public void RegisterTween(Tween tween)
    {
        // The parent is looked up lazily, and only once it is found does it stay cached.
        FindParentUIScreen();
        // If no parent UIScreen exists, an error is logged and this line then throws.
        _parentUIScreen.AddTweenToList(tween);
    }

    /// <summary>
    /// Registers an audiosource that has a clip set to loop to stop if screen is exited.
    /// </summary>
    public void RegisterLoopingAudio(AudioSource audioSource)
    {
        FindParentUIScreen();
        _parentUIScreen.AddLoopingAudioToList(audioSource);
    }

    /// <summary>
    /// Deregisters an audiosource that has a clip set to loop when screen is exited. This should be done when the audiosource will otherwise be set to not loop.
    /// </summary>
    public void DeregisterLoopingAudio(AudioSource audioSource)
    {
        FindParentUIScreen();
        _parentUIScreen.RemoveLoopingAudioFromList(audioSource);
    }

    protected void FindParentUIScreen()
    {
        if (_parentUIScreen == null)
        {
            // Searches this object and its ancestors, so a UIScreen on the same object counts as
            // the parent.
            _parentUIScreen = GetComponentInParent<UIScreen>();
            if (_parentUIScreen == null)
            {
                Debug.LogError("Can't find parent UI screen!");
            }
        }
    }

    /// <summary>
    /// A wrapper to ensure all sequences are tied into this parent RectTransform.
    /// </summary>
    protected Sequence DOTweenInvoke(TweenCallback callback, float delay)
    {
        // Builds a new empty sequence, so the callback fires after `delay` seconds.
        return DOTweenInvoke(DOTween.Sequence(), callback, delay);
    }

    /// <summary>
    /// A wrapper to ensure all sequences are tied into this parent RectTransform.
    /// </summary>
    protected Sequence DOTweenInvoke(Sequence existingSequence, TweenCallback callback, float delay)
    {
        existingSequence.AppendInvoke(callback, delay);
        // Register is defined elsewhere and ties the sequence to this object.
        existingSequence.Register(this);
        return existingSequence;
    }

    /// <summary>
    /// Easy way to wrap any tween in a sequence tied to this RectTransform.
    /// </summary>
    protected Sequence WrapInSequenceAndRegister(Tween tween)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(tween);
        sequence.Register(this);
        return sequence;
    }
}
