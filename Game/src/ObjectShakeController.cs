using UnityEngine;
using DG.Tweening;

/// <summary>
/// Jitters an object to random offsets around its start position, with the radius tweened from
/// start to end over the duration.
/// </summary>
public class ObjectShakeController : CustomEffectController
{
    [Header("References")]
    [SerializeField] protected RectTransform _object;

    [Header("Settings")]
    [SerializeField] protected float _duration;
    [SerializeField] protected float _startShakeRadius;
    [SerializeField] protected float _endShakeRadius;
    [SerializeField] protected Ease _radiusChangeEase;
    [SerializeField] protected float _minShakeInterval;
    [SerializeField] protected float _maxShakeInterval;

    protected Vector2 _originalAnchoredPos;
    protected bool _shaking;
    protected float _timeSinceLastShake;
    protected float _nextShakeInterval;
    protected float _counter;
    protected float _currentShakeRadius;
    protected Sequence _radiusChangeSequence;

    // Inherited from CustomEffectController
    public override void Play()
    {
        // Cache the original transform information
        _originalAnchoredPos = _object.anchoredPosition;

        // Mark as active
        _shaking = true;
        // A zero interval makes the first Update shake immediately.
        _timeSinceLastShake = 0f;
        _nextShakeInterval = 0f;
        _counter = 0f;

        // Start radius pos
        _currentShakeRadius = _startShakeRadius;

        // Tween the radius
        DOTween.To(GetCurrentShakeRadius, SetCurrentShakeRadius, _endShakeRadius, _duration);
    }

    // Inherited from CustomEffectController
    public override void Reset()
    {
        _object.anchoredPosition = _originalAnchoredPos;
        _shaking = false;
        _timeSinceLastShake = 0f;
        _nextShakeInterval = 0f;
        _counter = 0f;
        _currentShakeRadius = 0f;
    }
    
    // Inherited from CustomEffectController
    public override void Stop()
    {
        _shaking = false;
    }

    // Function called by Monobehaviour
    private void Update()
    {
        if(_shaking)
        {
            // Add to the counter
            _counter += Time.deltaTime;

            // If this shake is over we're over, reset, otherwise continue
            if(_counter >= _duration)
            {
                // Ending at the duration snaps the object back through Reset, which also zeroes
                // the radius.
                Reset();
            }
            else
            {
                // Iterate
                _timeSinceLastShake += Time.deltaTime;

                // If we are past the shake interval, shake (+ calculate next interval)
                if(_timeSinceLastShake >= _nextShakeInterval)
                {
                    CalculateNextShakeInterval();
                    SingleShake();
                }
            }
        }
    }

    // Calculate the interval to the next shake
    protected void CalculateNextShakeInterval()
    {
        // Drawn before SingleShake, which zeroes the elapsed time, so the next wait starts from
        // this shake.
        _nextShakeInterval = Random.Range(_minShakeInterval, _maxShakeInterval);
    }

    // Shake once
    protected void SingleShake()
    {
        _timeSinceLastShake = 0f;

        // Calculate a random unit vector for direction
        Vector2 shakeVector = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));

        // Randomize the magnitude
        float randomDistance = Random.Range(-_currentShakeRadius, _currentShakeRadius);

        // Set the shake vector to the unit vector, times the random magnitude
        shakeVector = shakeVector.normalized * randomDistance;

        // Apply the shake
        _object.anchoredPosition = _originalAnchoredPos + shakeVector;
    }

    // Set the current shake radius over time
    protected void SetCurrentShakeRadius(float value)
    {
        _currentShakeRadius = value;
    }

    // Get the current shake radius over time
    protected float GetCurrentShakeRadius()
    {
        return _currentShakeRadius;
    }
}
