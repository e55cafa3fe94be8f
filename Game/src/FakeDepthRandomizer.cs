using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fakes depth by scaling and tinting an image from a depth value between 0 and 1.
/// </summary>
public class FakeDepthRandomizer : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected Image _image;

    [Header("Settings")]
    [SerializeField] protected float _minDistanceScale;
    [SerializeField] protected float _maxDistanceScale;
    [SerializeField] protected Color _minDistanceColor;
    [SerializeField] protected Color _maxDistanceColor;

    protected float _depth;
    protected bool _initialized;

    public float depth => _depth;

    // Function called by Monobehaviour
    void Start()
    {
        // Randomize as long we don't already have a manual depth value
        if(!_initialized)
        {
            // Start only randomizes when nothing set a depth before it, so an earlier manual call
            // wins.
            InitializeRandomDepth();
        }
    }

    // Randomize the depth for this item, or set it to the argument
    public float InitializeRandomDepth(float manualDepth = -1f)
    {
        // Choose depth
        if(manualDepth == -1f)
        {
            // Minus one is the sentinel for random, so it cannot be passed as a real depth.
            _depth = Random.Range(0f, 1f);
        }
        else
        {
            _depth = manualDepth;
        }

        // Calculate a lerped scale based on the chosen depth and set the image scale to it
        float lerpedScale = Mathf.Lerp(_minDistanceScale, _maxDistanceScale, _depth);

        // Calculate a lerped color based on chosen depth
        Color lerpedColor = Color.Lerp(_minDistanceColor, _maxDistanceColor, _depth);

        // Set the lerped data
        _image.transform.localScale = Vector3.one * lerpedScale;
        _image.color = lerpedColor;

        // Mark as initialized (we want to ensure this is only called once)
        _initialized = true;

        // Return the chosen depth
        return _depth;
    }
}
