/*
 * Spins a two-color wheel to pick a team. SpinTheWheel picks a random starting velocity and
 * deceleration, but the wheel only moves when something calls UpdateWheel each frame. Once the
 * velocity reaches zero, OnSpinComplete fires. The listener can then call GetWinner, which reads
 * the total turned angle, and AnimateWinner to highlight the winning half.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TeamSetupWheelContainer : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField]
    protected RectTransform _wheelTransform;
    [SerializeField]
    protected Image _halfCircleA;
    [SerializeField]
    protected Image _halfCircleB;
    [SerializeField]
    protected Image _emojiA;
    [SerializeField]
    protected Image _emojiB;
    [Header("Wheel Spin Settings")]
    [SerializeField]
    protected float _minStartingVelocity;
    [SerializeField]
    protected float _maxStartingVelocity;
    [SerializeField]
    protected float _minDecceleration;
    [SerializeField]
    protected float _maxDecceleration;
    [SerializeField]
    protected float _winnerEmojiJitterMultiplier;
    [Header("Wheel Resolve Animation Settings")]
    [SerializeField]
    protected float _winnerEmojiScale = 1.05f;
    [SerializeField]
    protected float _loserEmojiScale = 0.95f;
    [SerializeField]
    protected float _scaleWheelTime = 0.2f;

    /// <summary>
    /// Degrees per second, reduced linearly by _currentDecceleration in degrees per second squared.
    /// </summary>
    protected float _currentVelocity;
    protected float _currentDecceleration;

    protected bool _spinning;

    /// <summary>
    /// _currentAngles is the total degrees turned, which GetWinner reads modulo 360.
    /// _anglesSinceLastTick counts degrees toward the next tick sound.
    /// </summary>
    protected float _currentAngles;
    protected float _anglesSinceLastTick;

    public Action OnSpinComplete = () => { };

    public void SetupWheel(TeamDefinition teamA, TeamDefinition teamB)
    {
        _halfCircleA.color = teamA.teamColor;
        _halfCircleB.color = teamB.teamColor;
        _emojiA.sprite = teamA.teamEmoji;
        _emojiB.sprite = teamB.teamEmoji;

    }

    /// <summary>
    /// Only sets the speed and the flag. For example, 720°/s with a deceleration of 360°/s² stops
    /// after about 2 s, having turned about 720°, which is v²/2a.
    /// </summary>
    public void SpinTheWheel()
    {
        _currentVelocity = UnityEngine.Random.Range(_minStartingVelocity, _maxStartingVelocity);
        _currentDecceleration = UnityEngine.Random.Range(_minDecceleration, _maxDecceleration);
        _spinning = true;
    }

    public void UpdateWheel(float deltaTime)
    {
        if (_spinning)
        {
            // The velocity is reduced before the rotation is applied, so the frame in which it
            // reaches zero does not turn the wheel and only fires completion.
            _currentVelocity -= _currentDecceleration * deltaTime;
            if(_currentVelocity <= 0)
            {
                _currentVelocity = 0;
                _spinning = false;
                SpinComplete();
            }
            else
            {
                Vector3 _currentAngle = _wheelTransform.localEulerAngles;
                float angleDegree = _currentVelocity * deltaTime;
                // Subtracting from z turns the wheel clockwise, while _currentAngles keeps a
                // positive total.
                _currentAngle.z -= angleDegree;
                _currentAngles += angleDegree;
                _wheelTransform.localEulerAngles = _currentAngle;
                _anglesSinceLastTick += angleDegree;
                // Plays at most one tick per frame, every 180° turned. A single frame that turns
                // more than 360° still ticks once and carries the rest forward.
                if(_anglesSinceLastTick > 180)
                {
                    _anglesSinceLastTick -= 180;
                    AudioManager.Singleton().competitiveMode.WheelTick();
                }
            }
        }
    }
    protected void SpinComplete()
    {
        OnSpinComplete();
    }
    /// <summary>
    /// The total modulo 360 in [0, 180) gives TeamA, and anything else gives TeamB. For example,
    /// 810° gives 90 and TeamA, and 1000° gives 280 and TeamB.
    /// </summary>
    public TeamIndex GetWinner()
    {
        float remainder = _currentAngles % 360;
        if(remainder >= 0 && remainder < 180)
        {
            return TeamIndex.TeamA;
        }
        else
        {
            return TeamIndex.TeamB;
        }
    }
    public void AnimateWinner(TeamIndex winningTeamIndex)
    {
        if(winningTeamIndex == TeamIndex.TeamA)
        {
            DoAnimateWinner(_emojiA, _halfCircleA, _emojiB, _halfCircleB);
        }
        else
        {
            DoAnimateWinner(_emojiB, _halfCircleB, _emojiA, _halfCircleA);
        }
    }
    /// <summary>
    /// The loser's emoji is turned black and its half grey, and the two halves scale toward the
    /// winner and loser sizes over _scaleWheelTime. The winner's jitter is enabled and its speed
    /// and radius are multiplied, for example a speed of 4 × 2 becomes 8.
    /// </summary>
    protected void DoAnimateWinner(Image winningEmoji, Image winningHalfCircle, Image losingEmoji, Image losingHalfCircle)
    {
        losingEmoji.color = Color.black;
        losingHalfCircle.color = Color.grey;
        winningHalfCircle.transform.DOScale(_winnerEmojiScale, _scaleWheelTime);
        losingHalfCircle.transform.DOScale(_loserEmojiScale, _scaleWheelTime);
        CuteJitter jitter = winningEmoji.GetComponent<CuteJitter>();
        if(jitter != null)
        {
            jitter.enabled = true;
            jitter.SetSpeed(jitter.speed * _winnerEmojiJitterMultiplier);
            jitter.SetRadius(jitter.radius * _winnerEmojiJitterMultiplier);
        }
    }
}
