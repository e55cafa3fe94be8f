/*
 * Swings a rect's scale between _minScale and _maxScale along a sine wave. It can optionally use a
 * random phase drawn in Start and OnEnable.
 */
using UnityEngine;

public class ScaleSinPulseConstant : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected RectTransform _object;

    [Header("Settings")]
    [SerializeField] protected float _sinFrequency;
    [SerializeField] protected bool _dontUseRandomSinSeed;
    [SerializeField] protected Vector3 _minScale;
    [SerializeField] protected Vector3 _maxScale;

    protected float _randomSinSeed;

    private void Start()
    {
        CalculateSinVariables();
    }

    private void OnEnable()
    {
        CalculateSinVariables();
    }

    private void Update()
    {
        // Maps the sine from the range -1 to 1 onto 0 to 1. For example, a sine of 0 gives 0.5,
        // which is the midpoint scale, and a sine of 1 gives _maxScale.
        float lerpVal = (Mathf.Sin((GetSinSeed() + Time.time) * _sinFrequency) + 1.0f) / 2.0f;
        GetTransform().localScale = Vector3.Lerp(_minScale, _maxScale, lerpVal);
    }

    /// <summary>
    /// Returns _object when it is assigned, and otherwise this component's own rect.
    /// </summary>
    protected RectTransform GetTransform()
    {
        if (_object != null)
        {
            return _object;
        }
        return rectTransform;
    }

    protected float GetSinSeed()
    {
        if (_dontUseRandomSinSeed)
        {
            return 0.0f;
        }
        return _randomSinSeed;
    }

    private void CalculateSinVariables()
    {
        // The seed is drawn whether or not the flag is set. GetSinSeed ignores it when
        // _dontUseRandomSinSeed is true.
        _randomSinSeed = Random.Range(0.0f, 1000.0f);
    }
}
