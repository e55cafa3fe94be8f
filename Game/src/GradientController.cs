/*
 * Drives a shader material's color gradient from named presets. Start loads the first preset into
 * the material's _Colors and _NumColors, and StartGradientTransition picks a target preset that
 * Update then blends toward frame by frame. The transition runs on _speedUpTimer, which counts
 * down from the speed-up duration: colors start blending once it drops to the gradient transition
 * duration, and at zero the target becomes current and _Speed is restored. Presets are addressed
 * by index or by name, and unknown names or out-of-range indexes fall back to a valid preset
 * instead of failing.
 */
using System.Collections.Generic;
using UnityEngine;

public class GradientController : MonoBehaviour
{
    // Material
    [SerializeField] protected Material _gradientMaterial;
    public Material gradientMaterial { get { return _gradientMaterial; } }

    // Gradient Colors
    [SerializeField] protected List<GradientPreset> _gradientPresets = new List<GradientPreset>();
    protected int _currentGradientLevel = 0;

    // Gradient Transition
    [SerializeField] protected float _gradientTransitionDuration = 1.0f;

    protected bool _startGradientTransition = false;
    protected bool _startColorChange = false;
    protected float _gradientTransitionTimer = 0.0f;
    protected Color originalLeftColor;
    protected Color originalRightColor;

    // Speed Up
    [SerializeField] protected float _speedUpTransitionDuration = 1.0f;

    protected float _speedUpTimer = 0.0f;
    protected float _startingSpeed;

    // Current colors
    protected List<Color> _currentColorList;
    protected List<Color> _nextColorList;
    protected int _activeGradientIndex;

    private void Start()
    {
        if (_gradientPresets.Count > 0)
        {
            Color[] colorArray = _gradientPresets[0].colors.ToArray();
            _gradientMaterial.SetColorArray("_Colors", colorArray);
            _gradientMaterial.SetFloat("_NumColors", colorArray.Length);
            // The material's initial _Speed is kept so it can be restored when each transition
            // ends.
            _startingSpeed = _gradientMaterial.GetFloat("_Speed");
            _speedUpTimer = _speedUpTransitionDuration;
            _activeGradientIndex = 0;
            _currentColorList = _gradientPresets[0].colors;
        }
        else
        {
            Debug.LogError("Cannot use a gradient controller prefab without at least one gradient preset defined in it!");
        }
    }

    private void Update()
    {
        if (_startGradientTransition)
        {
            _speedUpTimer -= Time.deltaTime;

            // With both durations at their 1.0 defaults, this holds on the first frame, so
            // blending begins at once.
            if (_speedUpTimer <= _gradientTransitionDuration)
            {
                _startColorChange = true;
            }

            if (_speedUpTimer <= 0.0f)
            {
                _startGradientTransition = false;
                _gradientMaterial.SetFloat("_Speed", _startingSpeed);
                _speedUpTimer = _speedUpTransitionDuration;
                _startColorChange = false;
                _currentColorList = _nextColorList;
            }
        }

        if (_startColorChange)
        {
            List<Color> nextColors = new List<Color>();
            for (int i = 0; i < _nextColorList.Count; i++)
            {
                if (i >= _currentColorList.Count)
                {
                    nextColors.Add(_nextColorList[i]);
                }
                else
                {
                    // Color.Lerp clamps t to 0..1, so only the last second of the timer moves the
                    // blend; at a timer of 0.25 each color is 75% target and 25% old. Target slots
                    // beyond the old list's length appear at once.
                    nextColors.Add(Color.Lerp(_nextColorList[i], _currentColorList[i], _speedUpTimer));
                }
            }
            _gradientMaterial.SetColorArray("_Colors", nextColors.ToArray());
            _gradientMaterial.SetFloat("_NumColors", _nextColorList.Count);
        }
    }

    protected void UpdateGradientColors(float deltaTime)
    {
        _gradientTransitionTimer += deltaTime;
    }

    public Color GetRandomGradientColor(string gradientName)
    {
        int gradientIndex = GetGradientIndexFromName(gradientName);
        GradientPreset preset = _gradientPresets[gradientIndex];

        // Seeding with the frame count makes calls in the same frame pick the same index, and
        // frames 0 and 1 use a random seed instead. InitState reseeds UnityEngine.Random's shared
        // state for all later callers.
        int randomInitializer = Time.frameCount;
        if (randomInitializer <= 1)
        {
            randomInitializer = (int)(UnityEngine.Random.value * 100.0f);
        }

        UnityEngine.Random.InitState(randomInitializer);

        // An empty color list makes Range return 0, and the index lookup then throws.
        int randomColorIndex = UnityEngine.Random.Range(0, preset.colors.Count);
        return preset.colors[randomColorIndex];
    }

    public Color GetFirstGradientColor()
    {
        return _gradientPresets[0].colors[0];
    }

    public void StartGradientTransition(string gradientName)
    {
        StartGradientTransition(GetGradientIndexFromName(gradientName));
    }

    protected int GetGradientIndexFromName(string gradientName)
    {
        int result = -1;

        // The first preset with a matching name wins, so duplicate names hide later presets.
        for (int i = 0; i < _gradientPresets.Count; i++)
        {
            if (_gradientPresets[i].presetName == gradientName)
            {
                result = i;
                break;
            }
        }

        if (result < 0)
        {
            Debug.LogErrorFormat("Cannot find a gradient named '{0}'. Did you spell it wrong? Returning index 0.", gradientName);
            result = 0;
        }

        return result;
    }

    public void StartGradientTransition(int gradientIndex)
    {
        // Requesting the active preset does nothing. Otherwise the index is clamped, e.g. 5 with
        // three presets becomes 2, and a transition starts even if clamping lands on the active
        // preset.
        if (gradientIndex == _activeGradientIndex)
        {
            return;
        }
        else if (gradientIndex < 0)
        {
            Debug.LogError("Cannot use a gradientIndex of " + gradientIndex + " because it is less than 0! Setting to 0");
            _activeGradientIndex = 0;
        }
        else if (gradientIndex > _gradientPresets.Count - 1)
        {
            Debug.LogError("Cannot use a colorIndex of " + gradientIndex + " because it is greater than " + (_gradientPresets.Count - 1) + "! Setting to " + (_gradientPresets.Count - 1));
            _activeGradientIndex = _gradientPresets.Count - 1;
        }
        else
        {
            _activeGradientIndex = gradientIndex;
        }

        _nextColorList = _gradientPresets[_activeGradientIndex].colors;
        _startGradientTransition = true;
    }
}
