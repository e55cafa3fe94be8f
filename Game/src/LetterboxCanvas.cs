/*
 * Sizes and toggles four bar images so a fixed-aspect internal canvas resolution fits inside the
 * current window, with equal bars on the two sides where it falls short. One instance registers
 * itself as a static singleton in Awake and clears it in OnDestroy, and callers reach it through
 * Singleton(). SetLetterboxSize reads the screen size and hides the whole object when the aspects
 * match exactly. Otherwise it forces a canvas layout pass and then shows either the top and bottom
 * bars or the left and right bars.
 */
using UnityEngine;
using UnityEngine.UI;

public class LetterboxCanvas : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected Canvas _canvas;
    [SerializeField] protected Image _letterboxBottom;
    [SerializeField] protected Image _letterboxTop;
    [SerializeField] protected Image _letterboxRight;
    [SerializeField] protected Image _letterboxLeft;

    /// <summary>
    /// Set by the most recent Awake and set to null by OnDestroy, so Singleton() returns null
    /// outside that span.
    /// </summary>
    protected static LetterboxCanvas _singleton;

    protected override void Awake()
    {
        base.Awake();

        _singleton = this;
    }

    protected void OnDestroy()
    {
        _singleton = null;
    }

    public void SetLetterboxSize(Vector2 internalCanvasResolution)
    {
        float targetAspect = internalCanvasResolution.x / internalCanvasResolution.y;
        var windowWidth = Screen.width;
        var windowHeight = Screen.height;
        float windowAspect = (float)windowWidth / (float)windowHeight;

        // Uses exact float equality. For example, a 1920x1080 resolution in a 1280x720 window
        // gives the same rounded 16:9 value, so the object and all its bars are hidden.
        if (targetAspect.Equals(windowAspect)) {
            gameObject.SetActive(false);
            return;
        }

        // Enable the letterbox canvas and force an update to the canvases so that we get an accurate letterbox size calculation
        // The gap calculation appears to be one update behind by default
        gameObject.SetActive(true);
        Canvas.ForceUpdateCanvases();

        if (targetAspect > windowAspect)
        {
            // We must fit the horizontal width into the window

            _letterboxBottom.gameObject.SetActive(true);
            _letterboxTop.gameObject.SetActive(true);
            _letterboxRight.gameObject.SetActive(false);
            _letterboxLeft.gameObject.SetActive(false);

            // Uses this rect's sizeDelta as the available area. For example, 1920x1080 in a
            // 1000x1000 rect scales by 1920/1000 = 1.92 to (1000, 562.5).
            var actualCanvasSize = internalCanvasResolution / (internalCanvasResolution.x / rectTransform.sizeDelta.x);
            // Each bar gets half the leftover, rounded up so fractional pixels are covered:
            // ceil((1000 - 562.5) / 2) = 219.
            var smallerDimension = Mathf.Ceil((rectTransform.sizeDelta.y - actualCanvasSize.y) / 2f);

            // Only the height changes; each bar keeps its current width.
            _letterboxTop.rectTransform.sizeDelta = new Vector2(_letterboxTop.rectTransform.sizeDelta.x, smallerDimension);
            _letterboxBottom.rectTransform.sizeDelta = new Vector2(_letterboxBottom.rectTransform.sizeDelta.x, smallerDimension);
        }
        else
        {
            // We must fit the vertical height into the window

            _letterboxBottom.gameObject.SetActive(false);
            _letterboxTop.gameObject.SetActive(false);
            _letterboxRight.gameObject.SetActive(true);
            _letterboxLeft.gameObject.SetActive(true);

            // This mirrors the wider case. For example, 1080x1920 in a 1000x1000 rect scales by
            // 1.92 to (562.5, 1000), so each side bar is 219 wide.
            var actualCanvasSize = internalCanvasResolution / (internalCanvasResolution.y / rectTransform.sizeDelta.y);
            var smallerDimension = Mathf.Ceil((rectTransform.sizeDelta.x - actualCanvasSize.x) / 2f);

            _letterboxRight.rectTransform.sizeDelta = new Vector2(smallerDimension, _letterboxRight.rectTransform.sizeDelta.y);
            _letterboxLeft.rectTransform.sizeDelta = new Vector2(smallerDimension, _letterboxLeft.rectTransform.sizeDelta.y);
        }
    }

    /// <summary>
    /// Returns null before any Awake or after OnDestroy.
    /// </summary>
    public static LetterboxCanvas Singleton()
    {
        return _singleton;
    }
}
