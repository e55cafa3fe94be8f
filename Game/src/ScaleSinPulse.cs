/*
 * Pulses the rect's scale around its captured base scale using a sine wave. The frequency and
 * amplitude are drawn at random, once in Start and again in OnEnable.
 */
using UnityEngine;

public class ScaleSinPulse : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected RectTransform _object;

    [Header("Settings")]
    [SerializeField] protected float _minSpeedSinFrequency;
    [SerializeField] protected float _maxSpeedSinFrequency;
    [SerializeField] protected float _minSpeedSinAmplitude;
    [SerializeField] protected float _maxSpeedSinAmplitude;
    [SerializeField] protected bool _dontUseRandomSinSeed;

    /// <summary>
    /// A random phase offset in seconds, so that several pulsers with the same settings don't pulse
    /// in step.
    /// </summary>
    protected float _randomSinSeed;
    protected float _sinFrequency;
    protected float _sinAmplitude;
    protected Vector3 _originalLocalScale;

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
        // The same offset goes on all three axes. For example, with an amplitude of 0.1 and a base
        // scale of 1, the scale swings from 0.9 to 1.1.
        Vector3 sinVector = Vector3.one * Mathf.Sin((_randomSinSeed + Time.time) * _sinFrequency) * _sinAmplitude;
        rectTransform.localScale = _originalLocalScale + sinVector;
    }

    private void CalculateSinVariables()
    {
        if (_dontUseRandomSinSeed)
        {
            _randomSinSeed = 0.0f;
        }
        else
        {
            _randomSinSeed = UnityEngine.Random.Range(0.0f, 1000.0f);
        }
        _sinFrequency = UnityEngine.Random.Range(_minSpeedSinFrequency, _maxSpeedSinFrequency);
        _sinAmplitude = UnityEngine.Random.Range(_minSpeedSinAmplitude, _maxSpeedSinAmplitude);

        // The base scale is whatever scale the rect has at this moment. If the component is
        // re-enabled while mid-pulse, that pulsed scale becomes the new base.
        _originalLocalScale = rectTransform.localScale;
    }
}
