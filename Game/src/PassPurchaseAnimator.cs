/*
 * Runs a timed celebration for a pass purchase: an envelope slides in, shakes, bursts open with
 * pooled emoji particles, and then the pass image peeks out, flies up, spins and slams down into a
 * finale of sparkles, confetti, party balls and thank-you text. StartSequence is the entry point.
 * Each step hands the next step to DOTweenInvoke along with its own delay field, so the whole
 * timeline is set by the inspector settings. Awake resets everything to the pre-sequence state and
 * builds the emoji pool. UpdateParticles spawns emojis from that pool each frame while
 * _particlesOn is set.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class PassPurchaseAnimator : RectTransformBehaviour
{
    [Header("The Ultimate Setting")]
    [SerializeField] protected PassType _passType;

    [Header("Sequence References")]
    [SerializeField] protected RectTransform _envelopeOffscreenPoint;
    [SerializeField] protected RectTransform _envelopeOnscreenPoint;
    [SerializeField] protected RectTransform _passObject;
    [SerializeField] protected Image _passImage;
    [SerializeField] protected SinMover _passSinMover;
    [SerializeField] protected RectTransform _passHiddenPoint;
    [SerializeField] protected RectTransform _passFirstPeekPoint;
    [SerializeField] protected RectTransform _passSecondPeekPoint;
    [SerializeField] protected RectTransform _passThirdPeekPoint;
    [SerializeField] protected RectTransform _passAnimateUpTopPoint;
    [SerializeField] protected RectTransform _passAnimateUpFinalPoint;
    [SerializeField] protected RectMask2D _passMask;
    [SerializeField] protected AmbientSparkleAnimator _ambientSparkleAnimator;
    [SerializeField] protected CanvasGroup _lifetimeCanvasGroup;
    [SerializeField] protected PartyBallLauncherController _partyBallLauncherController;
    [SerializeField] protected MovableObjectGenerator _confettiGenerator;
    [SerializeField] protected CanvasGroup _thankYouTextCanvasGroup;
    [SerializeField] protected TextMeshProUGUI _passInfoText;
    [SerializeField] protected string _passInfoReplacementString;
    [SerializeField] protected MovableObjectGenerator _emojiRainGenerator;
    [SerializeField] protected MovableObjectGenerator _glitterRainGenerator;
    [SerializeField] protected DancingEnvelopeController _dancingEnvelopeController;
    [SerializeField] protected ScalePunchController _envelopeScaleController;
    [SerializeField] protected CustomEffectManager _passSlamDownManager;
    [SerializeField] protected ObjectShakeController _envelopeShakeController;

    [Header("Sequence Settings")]
    [SerializeField] protected float _musicDelay;
    [SerializeField] protected float _animateEnvelopeOnscreenDelay;
    [SerializeField] protected DOTweenValues _animateEnvelopeOnscreenValues;
    [SerializeField] protected float _delayBeforeEnvelopeShake;
    [SerializeField] protected float _delayBeforeEnvelopeRumbleSound;
    [SerializeField] protected float _delayBeforeEnvelopeBlastOpen;
    [SerializeField] protected float _envelopeEmojiBlastDuration;
    [SerializeField] protected float _delayBeforeEmojiRain;
    [SerializeField] protected float _emojiRainDuration;
    [SerializeField] protected float _delayBeforeEnvelopeDance;
    [SerializeField] protected float _delayBeforeEnvelopeScaleSequence;
    [SerializeField] protected float _passPeekAudioDelay;
    [SerializeField] protected float _delayBeforePassFirstPeek;
    [SerializeField] protected DOTweenValues _animatePassFirstPeekValues;
    [SerializeField] protected float _delayBeforePassSecondPeek;
    [SerializeField] protected DOTweenValues _animatePassSecondPeekValues;
    [SerializeField] protected Vector3 _secondPeekRotatePassTo;
    [SerializeField] protected DOTweenValues _secondPeekRotatePassValues;
    [SerializeField] protected Vector3 _thirdPeekRotatePassTo;
    [SerializeField] protected DOTweenValues _thirdPeekRotatePassValues;
    [SerializeField] protected float _delayBeforePassThirdPeek;
    [SerializeField] protected DOTweenValues _animatePassThirdPeekValues;
    [SerializeField] protected float _delayBeforePassUpAndOut;
    [SerializeField] protected DOTweenValues _animatePassUpValues;
    [SerializeField] protected float _delayBeforePassBackDown;
    [SerializeField] protected Vector3 _shrinkEnvelopeDownTo;
    [SerializeField] protected DOTweenValues _shrinkEnvelopeDownValues;
    [SerializeField] protected float _delayBeforePassRotation;
    [SerializeField] protected int _numPassRotations;
    [SerializeField] protected DOTweenValues _passRotationValues;
    [SerializeField] protected float _delayBeforeActivatingSparkles;
    [SerializeField] protected float _delayBeforePassSlamSound;
    [SerializeField] protected float _delayBeforeActivatingLaunchers;
    [SerializeField] protected DOTweenValues _fadeInGradientBackgroundValues;
    [SerializeField] protected float _delayBeforeActivatingTyperInput;
    [SerializeField] protected DOTweenValues _fadeInThankYouTextValues;

    [Header("Envelope References")]
    [SerializeField] protected RectTransform _envelopeParentObject;
    [SerializeField] protected RectTransform _envelopeClosedObject;
    [SerializeField] protected RectTransform _envelopeOpenObject;

    [Header("Emoji Particle References")]
    [SerializeField] protected RectTransform _envelopeEmojisParent;
    [SerializeField] protected RectTransform _enevelopEmojisSpawnPoint;
    [SerializeField] protected EnvelopeEmojiParticle _envelopeEmojiPrefab;
    [SerializeField] protected MovableObjectGenerator _glitterBlastGenerator;
    [SerializeField] protected RectTransform _glitterBlastEndOfSequenceParent;
    [SerializeField] protected ParticleSystem _emitterEnvelopeEmojisPrefab;
    /// <summary>
    /// Assigned nowhere in this class.
    /// </summary>
    protected ParticleSystem _emitterEnvelopeEmojis;

    [Header("Emoji Particle Settings")]
    [SerializeField] protected int _emojiTotalMax;
    [SerializeField] protected List<Sprite> _envelopeEmojiSprites = new List<Sprite>();
    [SerializeField] protected float _emojiVerticalSpeedMin;
    [SerializeField] protected float _emojiVerticalSpeedMax;
    [SerializeField] protected float _emojiLifetime;
    [SerializeField] protected float _emojiSpawnRadius;
    [SerializeField] protected float _emojiSpawnFrequency;
    [SerializeField] protected float _emojiHorizontalSinAmplitude;
    [SerializeField] protected float _emojiHorizontalSinFrequency;
    /// <summary>
    /// Fixed-size pool holding _emojiTotalMax particles, built once in Awake. A particle counts as
    /// free while its GameObject is inactive in the hierarchy.
    /// </summary>
    protected EnvelopeEmojiParticle[] _arrEnvelopeEmojiPool;
    /// <summary>
    /// Slot where the next free-slot search begins. It always stays in the range 0 to
    /// _emojiTotalMax - 1 because TrySpawnRandomEmojiParticle wraps it.
    /// </summary>
    protected int _envelopePoolNext;

    [Header("Camera Shakes")]
    [SerializeField] protected CameraShaker.CameraShakeSettings _envelopeBlastCameraShake;
    [SerializeField] protected CameraShaker.CameraShakeSettings _passScaleUpCameraShake;

    [Header("Interactable References")]
    [SerializeField] protected List<PartyBallLauncher> _interactableLaunchers;

    [Header("Canvas References")]
    [SerializeField] protected Canvas _canvasPuff;
    [SerializeField] protected Canvas _canvasConfetti;
    [SerializeField] protected Canvas _canvasPartyBall;

    protected bool _particlesOn;
    /// <summary>
    /// Carries the leftover time between frames, so the spawn rate stays at _emojiSpawnFrequency
    /// per second even when no particle spawns in a given frame.
    /// </summary>
    protected float _timeSinceLastSpawnedParticle;

    protected override void Awake()
    {
        base.Awake();

        // Puts the envelope, pass and text into their pre-sequence state so the first frame shows
        // nothing from the celebration until StartSequence runs.
        CloseEnvelope();
        StopParticles();
        _envelopeParentObject.anchoredPosition = RectTransformHelper.GetAdjustedAnchoredPosition(_envelopeOffscreenPoint, _envelopeParentObject);
        _passObject.anchoredPosition = _passHiddenPoint.anchoredPosition;
        _passSinMover.enabled = false;
        _thankYouTextCanvasGroup.alpha = 0;
        _thankYouTextCanvasGroup.gameObject.SetActive(false);

        // The null check stops a second Awake from building a duplicate pool.
        // _envelopeEmojiSprites must be non-empty whenever _emojiTotalMax is above zero, otherwise
        // the sprite index is out of range.
        if (_arrEnvelopeEmojiPool == null)
        {
            _envelopePoolNext = 0;
            _arrEnvelopeEmojiPool = new EnvelopeEmojiParticle[_emojiTotalMax];
            for (int i = 0; i < _emojiTotalMax; ++i)
            {
                _arrEnvelopeEmojiPool[i] = Instantiate(_envelopeEmojiPrefab, _envelopeEmojisParent);
                // The integer Random.Range excludes its upper bound, so each particle keeps one
                // fixed sprite from 0 to Count - 1 for its whole life.
                _arrEnvelopeEmojiPool[i].SetImage(_envelopeEmojiSprites[UnityEngine.Random.Range(0, _envelopeEmojiSprites.Count)]);
            }
        }
    }

    private void Update()
    {
        UpdateParticles();
    }

    protected void UpdateParticles()
    {
        if (_particlesOn)
        {
            _timeSinceLastSpawnedParticle += Time.deltaTime;

            // We watch how many particles should have been spawned in between each update
            float numParticles = _timeSinceLastSpawnedParticle * _emojiSpawnFrequency;

            // Assuming we didn't skip extremely dramatically, we're waiting for at least one new particle to spawn
            int floorParticles = Mathf.FloorToInt(numParticles);
            // Worked example: at 20 particles per second with 0.17 s accumulated, numParticles is
            // 3.4, so three particles spawn this frame.
            if (floorParticles > 0)
            {
                // More than one particle should've been spawned, so we try to do all of them at once
                for (int i = 0; i < floorParticles; ++i)
                {
                    // We get a random particle from the pool
                    EnvelopeEmojiParticle particle = TrySpawnRandomEmojiParticle();

                    // A null result means every pool slot is busy, and that spawn is dropped
                    // rather than deferred, because the accumulator below is still reduced by the
                    // whole floor count.
                    if (particle != null)
                    {
                        // We set up this particle's spawn position
                        Vector2 spawnPoint = _enevelopEmojisSpawnPoint.anchoredPosition;
                        // Only the x position is jittered, within plus or minus _emojiSpawnRadius.
                        // Every particle starts at the spawn point's y.
                        spawnPoint.x += UnityEngine.Random.Range(-_emojiSpawnRadius, _emojiSpawnRadius);
                        particle.rectTransform.anchoredPosition = spawnPoint;

                        // Set up some properties based on our parameters here
                        particle.lifetime = _emojiLifetime;
                        particle.verticalSpeed = UnityEngine.Random.Range(_emojiVerticalSpeedMin, _emojiVerticalSpeedMax);
                        particle.horizontalSinAmplitude = _emojiHorizontalSinAmplitude;
                        particle.horizontalSinFrequency = _emojiHorizontalSinFrequency;

                        // Start it up!
                        particle.Activate();
                    }
                }

                // We remember the fractional part of how many particles should be spawned
                _timeSinceLastSpawnedParticle = (numParticles - floorParticles) / _emojiSpawnFrequency;
            }
        }
    }

    /// <summary>
    /// Public entry point. The music and the envelope entry are scheduled separately, each with its
    /// own delay, so the music can start before or after the envelope appears.
    /// </summary>
    public void StartSequence(PassType passType)
    {
        AudioManager.Singleton().music.StopMusic();
        DOTweenInvoke(PlayMusic, _musicDelay);

        _passType = passType;

        // The pass sprite is only swapped when MainController exists. Otherwise _passImage keeps
        // whatever sprite it already has.
        if (MainController.Singleton() != null)
        {
            _passImage.sprite = MainController.Singleton().passConfig.GetSpriteForPassType(_passType);
        }

        DOTweenInvoke(AnimateInEnvelope, _animateEnvelopeOnscreenDelay);
    }

    protected void PlayMusic()
    {
        AudioManager.Singleton().music.PassPurchaseMusic();
    }

    protected void AnimateInEnvelope()
    {
        AudioManager.Singleton().passPurchase.EnvelopeEnter();
        Sequence sequence = DOTween.Sequence();
        sequence.Append(_envelopeParentObject.DOAnchorPos(_envelopeOnscreenPoint.anchoredPosition, _animateEnvelopeOnscreenValues, false));
        // The blast-open step is passed to DOTweenInvoke together with the entry sequence, while
        // the shake below is timed on its own.
        DOTweenInvoke(sequence, StartEnvelopeBlastOpen, _delayBeforeEnvelopeBlastOpen);

        // Because the entry duration is added here, _delayBeforeEnvelopeShake counts from the
        // moment the envelope reaches its onscreen point rather than from when it starts moving.
        DOTweenInvoke(ShakeEnvelope, _animateEnvelopeOnscreenValues.duration + _delayBeforeEnvelopeShake);
    }

    protected void ShakeEnvelope()
    {
        DOTweenInvoke(PlayEnvelopeRumble, _delayBeforeEnvelopeRumbleSound);
        _envelopeShakeController.Play();
    }

    protected void PlayEnvelopeRumble()
    {
        AudioManager.Singleton().passPurchase.EnvelopeRumble();
    }

    protected void StartEnvelopeBlastOpen()
    {
        AudioManager.Singleton().passPurchase.EmojiExplosion();
        OpenEnvelope();
        // Sets _particlesOn, which is what makes UpdateParticles start spawning emojis on the
        // following frames.
        StartParticles();

        // The camera shake is skipped when no ScreenFlowStateMachine exists for this display type.
        if (ScreenFlowStateMachine.Doubleton(_displayType) != null)
        {
            CameraShaker.ShakeCamera(_displayType, _envelopeBlastCameraShake, true);
        }
        DOTweenInvoke(StartEmojiRain, _delayBeforeEmojiRain);
        // The blast lasts _envelopeEmojiBlastDuration, while the emoji rain has its own separate
        // timer set in StartEmojiRain.
        DOTweenInvoke(StopEnvelopeBlastOpen, _envelopeEmojiBlastDuration);
    }

    protected void StartEmojiRain()
    {
        AudioManager.Singleton().passPurchase.EmojiRain();
        _emojiRainGenerator.SetActive(true);
        _glitterRainGenerator.SetActive(true);
        DOTweenInvoke(StopEmojiRain, _emojiRainDuration);
    }

    protected void StopEmojiRain()
    {
        _emojiRainGenerator.SetActive(false);
        _glitterRainGenerator.SetActive(false);
    }

    protected void StopEnvelopeBlastOpen()
    {
        // Stopping the particles also clears the spawn accumulator, so leftover time can't release
        // a late burst if spawning restarts.
        StopParticles();
        // The dance, the scale punch and the first pass peek are all scheduled from this one
        // point, each with its own delay, so they can overlap.
        DOTweenInvoke(EnvelopeDance, _delayBeforeEnvelopeDance);

        DOTweenInvoke(EnvelopeScaleSequence, _delayBeforeEnvelopeScaleSequence);
        DOTweenInvoke(PassFirstPeek, _delayBeforePassFirstPeek);
    }

    protected void EnvelopeDance()
    {
        // Reparents the glitter blast to _glitterBlastEndOfSequenceParent before the envelope
        // starts dancing.
        _glitterBlastGenerator.rectTransform.SetParent(_glitterBlastEndOfSequenceParent);
        _dancingEnvelopeController.Play();
    }

    protected void EnvelopeScaleSequence()
    {
        _envelopeScaleController.Play();
    }

    protected void PassFirstPeek()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(_passObject.DOAnchorPos(_passFirstPeekPoint.anchoredPosition, _animatePassFirstPeekValues, false));
        // The peeks form a chain: each one builds its move and schedules the next peek, ending at
        // PassUpAndOut.
        DOTweenInvoke(sequence, PassSecondPeek, _delayBeforePassSecondPeek);
    }

    protected void PassSecondPeek()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(_passObject.DOAnchorPos(_passSecondPeekPoint.anchoredPosition, _animatePassSecondPeekValues, false));
        // Join runs the rotation at the same time as the move. The rotation takes only its
        // duration and ease from its settings struct.
        sequence.Join(_passObject.DOLocalRotate(_secondPeekRotatePassTo, _secondPeekRotatePassValues.duration).SetEase(_secondPeekRotatePassValues.ease));
        DOTweenInvoke(sequence, PassThirdPeek, _delayBeforePassThirdPeek);
    }

    protected void PassThirdPeek()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(_passObject.DOAnchorPos(_passThirdPeekPoint.anchoredPosition, _animatePassThirdPeekValues, false));
        sequence.Join(_passObject.DOLocalRotate(_thirdPeekRotatePassTo, _thirdPeekRotatePassValues.duration).SetEase(_thirdPeekRotatePassValues.ease));
        DOTweenInvoke(sequence, PassUpAndOut, _delayBeforePassUpAndOut);
    }

    protected void PassUpAndOut()
    {
        // The mask is switched off before the pass leaves the envelope, so the pass can draw
        // outside the masked area while it flies up.
        _passMask.enabled = false;

        // The spin is timed apart from the upward move, so it can begin partway through the
        // flight.
        DOTweenInvoke(SpinThatPass, _delayBeforePassRotation);
        Sequence sequence = DOTween.Sequence()
            .Append(_passObject.DOAnchorPos(_passAnimateUpTopPoint.anchoredPosition, _animatePassUpValues, false))
            .AppendInterval(_delayBeforePassBackDown)
            .AppendCallback(PassBackDown);
    }

    protected void SpinThatPass()
    {
        AudioManager.Singleton().passPurchase.PassSpin();

        Sequence sequence = DOTween.Sequence()
            .Append(_passObject.DOLocalRotate(new Vector3(0.0f, 0.0f, 360.0f * _numPassRotations), _passRotationValues.duration, RotateMode.FastBeyond360).SetEase(_passRotationValues.ease));
    }

    protected void PassBackDown()
    {
        _passSlamDownManager.Play();

        // The envelope shrinks at the same moment as the slam effect and the camera shake.
        _envelopeParentObject.DOScale(_shrinkEnvelopeDownTo, _shrinkEnvelopeDownValues);

        if (ScreenFlowStateMachine.Doubleton(_displayType) != null)
        {
            CameraShaker.ShakeCamera(_displayType, _passScaleUpCameraShake, true);
        }

        ActivateSparkles();
    }

    protected void ActivateSparkles()
    {
        // The confetti and party-ball canvases are optional, so each one is enabled only if it is
        // assigned.
        if (_canvasConfetti != null)
        {
            _canvasConfetti.enabled = true;
        }
        _ambientSparkleAnimator.SetActive(true);
        // The SinMover was disabled in Awake, so its Start runs only now. Its oscillation is
        // centred on its rect's position at this moment.
        _passSinMover.Activate();
        _lifetimeCanvasGroup.DOFade(1.0f, _fadeInGradientBackgroundValues);
        // The launchers and the typer input have separate delays, both counted from when the
        // sparkles start.
        DOTweenInvoke(ActivateLaunchers, _delayBeforeActivatingLaunchers);
        _confettiGenerator.SetActive(true);
        DOTweenInvoke(ActivateTyperInput, _delayBeforeActivatingTyperInput);
    }

   protected void ActivateLaunchers()
    {
        if (_canvasPartyBall != null)
        {
            _canvasPartyBall.enabled = true;
        }
        _partyBallLauncherController.StartLaunching();
    }

    protected void ActivateTyperInput()
    {
        ActivateThankYouText();
        // After showing the thank-you text, this calls the network layer for this display type to
        // report that the purchase finale has reached typer input.
        SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPassPurchaseSuccessfulActivateTyperInput();
    }

    protected void ActivateThankYouText()
    {
        _thankYouTextCanvasGroup.gameObject.SetActive(true);
        _thankYouTextCanvasGroup.DOFade(1.0f, _fadeInThankYouTextValues);
    }

    /// <summary>
    /// Walks the pool in a circle starting at _envelopePoolNext and returns the first inactive
    /// particle, checking each slot at most once, or null if all are active. The particle it
    /// returns is still inactive, and the caller activates it. Example with 5 slots and next = 3:
    /// if slots 3 and 4 are active and slot 0 is free, it returns slot 0 and next becomes 1.
    /// </summary>
    protected EnvelopeEmojiParticle TrySpawnRandomEmojiParticle()
    {
        EnvelopeEmojiParticle spawnedParticle = null;

        // We keep track of how many we've checked, and our position in the array
        int index = _envelopePoolNext;
        // We run a loop that will check every index in our pool by looping all the way around
        for (int foundIndex = 0; foundIndex < _emojiTotalMax; ++foundIndex)
        {
            // If this index is not active, we can use it
            if (!_arrEnvelopeEmojiPool[index].gameObject.activeInHierarchy)
            {
                spawnedParticle = _arrEnvelopeEmojiPool[index];
                // We also know that the index after this is an index we should check first next time
                _envelopePoolNext = index == _emojiTotalMax - 1 ? 0 : index + 1;

                // We return our active particle
                break;
            }

            // Otherwise, we keep looking
            index = (index + 1) % _emojiTotalMax;
        }

        // With a pool size of zero the loop body never runs, and the method returns null without
        // using the modulo.
        return spawnedParticle;
    }

    protected void OpenEnvelope()
    {
        _envelopeClosedObject.gameObject.SetActive(false);
        _envelopeOpenObject.gameObject.SetActive(true);
    }

    protected void CloseEnvelope()
    {
        _envelopeClosedObject.gameObject.SetActive(true);
        _envelopeOpenObject.gameObject.SetActive(false);
    }

    protected void StartParticles()
    {
        _particlesOn = true;
        _glitterBlastGenerator.SetActive(true);
    }

    protected void StopParticles()
    {
        _particlesOn = false;
        _timeSinceLastSpawnedParticle = 0.0f;
        _glitterBlastGenerator.SetActive(false);
    }

    public void TriggerEmojiLauncher(int launcherIndex)
    {
        // Out-of-range indexes are clamped rather than rejected. With three launchers, 7 becomes 2
        // and -1 becomes 0. The list must not be empty.
        launcherIndex = Mathf.Clamp(launcherIndex, 0, _interactableLaunchers.Count - 1);
        _interactableLaunchers[launcherIndex].LaunchPartyBall(true);
    }
}
