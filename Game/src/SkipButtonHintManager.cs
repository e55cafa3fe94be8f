/*
 * Shows a hint on the skip button when the player seems stuck. Once enabled, an internal clock
 * advances by the delta given to UpdateHintManager, and the hint fires when either the time since
 * the last emoji change or the time since the phrase began reaches its threshold. Firing plays an
 * Animator state and launches copies of two particle images, one up and one down, and the
 * animation's loop callback relaunches them every few loops. NewPhrase restarts both timers and
 * returns the animator to idle, but nothing in this class clears _hasFiredSkipHint, so the hint
 * fires only once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SkipButtonHintManager : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField]
    protected Image _topParticles;
    [SerializeField]
    protected Image _bottomParticles;
    [SerializeField]
    protected Animator _animator;

    [Header("Config")]
    [SerializeField]
    protected float _idleThreshold;
    [SerializeField]
    protected float _phraseNotSolvedThreshold;

    [Header("Animations")]
    [SerializeField]
    protected string _hintAnimation;
    [SerializeField]
    protected string _idleTrigger;

    [Header("ParticleConfig")]
    [SerializeField]
    protected float _particleVerticalDistance;
    [SerializeField]
    protected float _particleScaleTo;
    [SerializeField]
    protected float _particleDuration;
    [SerializeField]
    protected Ease _particleMoveEase;
    [SerializeField]
    protected Ease _particleScaleEase;
    [SerializeField]
    protected Ease _particleFadeEase;
    [SerializeField]
    protected int _numAnimationLoopsPerParticleBlast;

    protected float _currentTime;
    protected float _lastChangedEmojiTime;
    protected float _currentPhraseStartedTime;

    protected bool _skipHintEnabled;
    protected bool _hasFiredSkipHint;
    protected bool _animating;
    protected int _numAnimationLoops;

    public void EnableSkipHint()
    {
        // Resets the clock. The hint stays disabled in the OrderedContent and ContentTest modes.
        _currentTime = 0;

        GameplayTestMode gameplayTestMode = DebugConfig.Singleton().GetGameplayTestMode();
        if (gameplayTestMode != GameplayTestMode.OrderedContent
            && gameplayTestMode != GameplayTestMode.ContentTest)
        {
            _skipHintEnabled = true;
        }

        _lastChangedEmojiTime = _currentPhraseStartedTime = _currentTime;
    }

    public void NewPhrase()
    {
        _lastChangedEmojiTime = _currentPhraseStartedTime = _currentTime;

        if (_animating)
        {
            EndAnimation();
        }
    }

    public void EmojiChanged()
    {
        _lastChangedEmojiTime = _currentTime;
    }

    public void UpdateHintManager(float deltaTime)
    {
        if (_skipHintEnabled)
        {
            _currentTime += deltaTime;

            if (!_hasFiredSkipHint)
            {
                // With an idle threshold of 5 and a phrase threshold of 20, no change since t=3
                // fires at t=8, and steady changes still fire at t=20 after the phrase starts.
                if (_currentTime - _lastChangedEmojiTime >= _idleThreshold
                    || _currentTime - _currentPhraseStartedTime >= _phraseNotSolvedThreshold)
                {
                    AnimateSkipHint();
                }
            }
        }
    }

    protected void AnimateSkipHint()
    {
        _hasFiredSkipHint = true;
        _animating = true;
        // Starting at -1, with _numAnimationLoopsPerParticleBlast at 2, particles fire again on
        // the third loop callback and then on every second one.
        _numAnimationLoops = -1;

        _animator.Play(_hintAnimation);

        FireParticles();
    }

    public void OnSkipHintAnimationStartLoop()
    {
        _numAnimationLoops++;
        if (_numAnimationLoops >= _numAnimationLoopsPerParticleBlast)
        {
            FireParticles();

            _numAnimationLoops = 0;
        }
    }

    protected void EndAnimation()
    {
        _animating = false;

        _animator.SetTrigger(_idleTrigger);
    }

    protected void FireParticles()
    {
        FireParticle(_topParticles, Vector2.up);
        FireParticle(_bottomParticles, Vector2.down);
    }

    protected void FireParticle(Image image, Vector2 dir)
    {
        // Each clone takes the typing outro container's sibling index, which pushes the container
        // after it, so the container draws over the particles.
        image = Instantiate(image, UITyperGameplayScreen.Doubleton(_displayType).typingOutroContainer.transform.parent, worldPositionStays: true);
        image.transform.SetSiblingIndex(UITyperGameplayScreen.Doubleton(_displayType).typingOutroContainer.transform.GetSiblingIndex());
        image.gameObject.SetActive(true);

        // SetRelative moves the particle by the distance from its starting point rather than to an
        // absolute position.
        image.rectTransform.DOAnchorPos(dir * _particleVerticalDistance, _particleDuration)
            .SetRelative()
            .SetEase(_particleMoveEase);

        image.rectTransform.DOScale(_particleScaleTo, _particleDuration)
            .SetEase(_particleScaleEase);

        image.DOFade(0, _particleDuration)
            .SetEase(_particleFadeEase);

        // Each clone is destroyed when its move, scale and fade tweens end.
        Destroy(image.gameObject, _particleDuration);
    }
}
