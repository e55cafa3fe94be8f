using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Plays a timed run of scale punches on one object, each starting at a running offset from the
/// previous punch.
/// </summary>
public class ScalePunchController : CustomEffectController
{
    [Header("References")]
    [SerializeField] protected RectTransform _object;

    [Header("Settings")]
    [SerializeField] protected Vector3 _defaultPunchAmount;
    [SerializeField] protected float _defaultTimeSincePreviousPunch;
    [SerializeField] protected DOTweenValues _defaultPunchValues;
    [SerializeField] protected int _vibrato;
    [SerializeField] protected float _elasticity;
    [SerializeField] protected List<PunchInfo> _punchInfoList = new List<PunchInfo>();

    protected Vector3 _originalLocalScale;
    protected Sequence _punchSequence;

    // Function called by Monobehaviour
    private void Awake()
    {
        // Cached here too so Reset before any Play still restores a real scale.
        _originalLocalScale = _object.localScale;
    }

    // Inherited from CustomEffectController
    public override void Play()
    {
        // Cache the original scale
        _originalLocalScale= _object.localScale;
    Debug.Log(_object.localScale);
        // Play the punch sequence
        _punchSequence = DOTween.Sequence();

        // Running start time of each punch; with the default gap of 0.2, three default punches
        // start at 0, 0.2 and 0.4.
        float timeSincePlay = 0f;
        for(int i = 0; i < _punchInfoList.Count; i++)
        {
            // If this is the first punch, we don't want to add the time since the play event, that would be redundant
            if(i == 0 && !_punchInfoList[i].overrideDefaults)
            {
                // Only a first entry without override starts at zero; an overriding first entry is
                // delayed by its own gap.
                timeSincePlay = 0f;
            }

            // Otherwise add that punch's time since the previous punch
            else
            {
                // Gaps are measured from the previous punch's start, so short gaps overlap
                // punches.
                timeSincePlay += GetPunchTime(_punchInfoList[i]);
            }

            // Get this punch's values
            DOTweenValues punchValues = GetPunchValues(_punchInfoList[i]);

            // Get the punch amount
            Vector3 punchAmount = GetPunchAmount(_punchInfoList[i]);

            // Add this punch via an insert so it doesn't kill the entire seq on append
            _punchSequence.Insert(timeSincePlay, _object.DOPunchScale(punchAmount, punchValues.duration, _vibrato, _elasticity).SetEase(punchValues.ease));
        }
    }

    // Inherited from CustomEffectController
    public override void Reset()
    {
        // Kill before restoring so no running punch overwrites the restored scale.
        _punchSequence.Kill();
        _object.localScale = _originalLocalScale;
    }

    // Inherited from CustomEffectController
    public override void Stop()
    {
        _punchSequence.Pause();
    }

    // Get this punch's amount
    protected Vector3 GetPunchAmount(PunchInfo punchInfo)
    {
        // If overriding this punche's values, return it
        if(punchInfo.overrideDefaults)
        {
            // One flag overrides amount, timing and tween values together.
            return punchInfo.punchAmount;
        }

        // Otherwise just get the default value
        return _defaultPunchAmount;
    }

    // Get the time since the previous punch for this punch
    protected float GetPunchTime(PunchInfo punchInfo)
    {
        // If overriding this punch's values, return it
        if(punchInfo.overrideDefaults)
        {
            return punchInfo.timeSincePreviousPunch;
        }
        
        // Otherwise just get the default values
        return _defaultTimeSincePreviousPunch;
    }

    // Get this punch's DoTween values
    protected DOTweenValues GetPunchValues(PunchInfo punchInfo)
    {
        // If overriding this punch's values, return it
        if(punchInfo.overrideDefaults)
        {
            return punchInfo.punchValues;
        }

        // Otherwise just get the default values
        return _defaultPunchValues;
    }

    // Class to represent a single punch
    [System.Serializable]
    protected class PunchInfo
    {
        public bool overrideDefaults;
        public Vector3 punchAmount;
        public float timeSincePreviousPunch;
        public DOTweenValues punchValues;
    }
}
