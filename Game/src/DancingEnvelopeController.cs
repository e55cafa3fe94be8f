using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Plays a timed run of punch moves on one envelope; each entry in the dance list starts at a
/// running offset from the previous one.
/// </summary>
public class DancingEnvelopeController : CustomEffectController
{
    [Header("References")]
    [SerializeField] protected RectTransform _envelope;

    [Header("Settings")]
    [SerializeField] protected float _horizontalDanceDistance;
    [SerializeField] protected float _verticalDanceDistance;
    [SerializeField] protected float _defaultDanceTimeSincePreviousDance;
    [SerializeField] protected DOTweenValues _defaultDanceValues;
    [SerializeField] protected int _vibrato = 10;
    [SerializeField] protected float _elasticity = 1f;
    [SerializeField] protected List<DanceInfo> _danceInfoList = new List<DanceInfo>();

    protected Vector2 _originalAnchoredPos;
    protected Sequence _danceSequence;

    // Function called by Monobehaviour
    private void Awake()
    {
        // Cached here too so Reset before any Play still restores a real position.
        _originalAnchoredPos = _envelope.anchoredPosition;
    }

    // Inherited from CustomEffectController
    public override void Play()
    {
        // Cache the original values
        _originalAnchoredPos = _envelope.anchoredPosition;

        // Play the dance sequence
        _danceSequence = DOTween.Sequence();

        // Running start time of each dance; with the default gap of 0.5, three default dances
        // start at 0, 0.5 and 1.0.
        float timeSincePlay = 0f;
        for(int i = 0; i < _danceInfoList.Count; i++)
        {
            // If this is the first dance, we don't want to add the time since the play event, that would be redundant
            if(i == 0 && !_danceInfoList[i].overrideDanceTimeAndValues)
            {
                // Only a first entry without override starts at zero; an overriding first entry is
                // delayed by its own gap.
                timeSincePlay = 0f;
            }

            // Otherwise add that dance's time since the previous dance
            else
            {
                // Offsets accumulate, so each gap is measured from the previous dance's start, not
                // its end.
                timeSincePlay += GetDanceTime(_danceInfoList[i]);
            }

            // Get this dance's values
            DOTweenValues danceValues = GetDanceValues(_danceInfoList[i]);

            // Figure out the offset
            Vector2 offset = GetDanceVector(_danceInfoList[i].danceDirection);

            // Add this dance via an insert so it doesn't kill the entire seq on append
            _danceSequence.Insert(timeSincePlay, _envelope.DOPunchAnchorPos(offset, danceValues.duration, _vibrato, _elasticity, false).SetEase(danceValues.ease));
        }
    }

    // Inherited from CustomEffectController
    public override void Reset()
    {
        // Kill before restoring, or a live punch tween would overwrite the restored position on
        // its next update.
        _danceSequence.Kill();
        _envelope.anchoredPosition = _originalAnchoredPos;
    }

    // Inherited from CustomEffectController
    public override void Stop()
    {
        // Pause leaves the envelope wherever the punch currently has it; only Reset puts it back.
        _danceSequence.Pause();
    }

    // Get the vector representing the direction and distance of this dance
    protected Vector2 GetDanceVector(DanceDirection danceDirection)
    {
        // An unmatched direction falls through as a zero vector, giving a punch with no movement.
        Vector2 danceVector = new Vector2();

        if(danceDirection == DanceDirection.Left)
        {
            danceVector = new Vector2(-_horizontalDanceDistance, 0f);
        }
        else if(danceDirection == DanceDirection.Right)
        {
            danceVector = new Vector2(_horizontalDanceDistance, 0f);
        }
        else if(danceDirection == DanceDirection.Up)
        {
            danceVector = new Vector2(0f, _verticalDanceDistance);
        }
        else if(danceDirection == DanceDirection.Down)
        {
            danceVector = new Vector2(0f, -_verticalDanceDistance);
        }

        return danceVector;
    }

    // Get this dance's DoTween values
    protected DOTweenValues GetDanceValues(DanceInfo danceInfo)
    {
        // If overriding this dance's values, return it
        if(danceInfo.overrideDanceTimeAndValues)
        {
            // The override flag swaps both the timing and the tween values together.
            return danceInfo.danceValues;
        }

        // Otherwise just get the default values
        return _defaultDanceValues;
    }

    // Get the time since the previous dance for this dance
    protected float GetDanceTime(DanceInfo danceInfo)
    {
        // If overriding this dance's values, return it
        if(danceInfo.overrideDanceTimeAndValues)
        {
            return danceInfo.danceTimeSincePreviousDance;
        }
        
        // Otherwise just get the default values
        return _defaultDanceTimeSincePreviousDance;
    }

    // Class to represent a single dance
    [System.Serializable]
    protected class DanceInfo
    {
        public DanceDirection danceDirection;

        public bool overrideDanceTimeAndValues;
        public float danceTimeSincePreviousDance;
        public DOTweenValues danceValues;
    }

    // Enum to represent which direction for the dance
    protected enum DanceDirection
    {
        Left,
        Right,
        Up,
        Down
    }
}
