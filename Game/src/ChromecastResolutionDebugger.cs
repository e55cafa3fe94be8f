/*
 * Shows a debug widget with three buttons that step the cast remote display's resolution, frame
 * rate and target delay through fixed cycles. Update polls each frame until the debug setting is
 * on and the cast display manager singleton exists, then Initialize wires the buttons and fills
 * the labels from the manager's current Configuration. Each button handler reads that
 * Configuration, advances one field through its Next method, updates its label and writes the
 * Configuration back. The manager's Configuration is the only state shared between the handlers,
 * so each press starts from whatever the last write left.
 */
using Google.Cast.RemoteDisplay;
using UnityEngine;
using UnityEngine.UI;

public class ChromecastResolutionDebugger : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected GameObject _widgetContainer;
    [SerializeField] protected Button _toggleResolutionButton;
    [SerializeField] protected Button _toggleFpsButton;
    [SerializeField] protected Button _toggleTargetDelayButton;

    [SerializeField] protected TMPro.TextMeshProUGUI _toggleResolutionText;
    [SerializeField] protected TMPro.TextMeshProUGUI _toggleFpsText;
    [SerializeField] protected TMPro.TextMeshProUGUI _toggleTargetDelayText;

    /// <summary>
    /// Nothing sets this back to false, so once Initialize has run, Update skips all further
    /// checks.
    /// </summary>
    protected bool _initialized = false;

    /// <summary>
    /// Checks every frame until the cast display manager exists; when the debug setting is off, it
    /// removes itself instead.
    /// </summary>
    private void Update()
    {
        if (!_initialized)
        {
            // The setting is read again on every frame while waiting, so switching it off before
            // the manager appears still removes the object.
            if (DebugConfig.Singleton().GetDebugChromecastResolution())
            {
                // A null manager means it is not available yet; polling simply continues on the
                // next frame.
                if (SOLBEZOCastRemoteDisplayManager.Singleton() != null)
                {
                    Initialize();
                }
            }
            else
            {
                // Unity's Destroy takes effect at the end of the frame, so this Update does not
                // run again.
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Sets _initialized first, so listeners are added and the labels filled only once.
    /// </summary>
    protected void Initialize ()
    {
        _initialized = true;

        // The widget is activated only here, after the manager has been found.
        _widgetContainer.SetActive(true);

        // Running Initialize a second time would add each listener again, so one press would step
        // a value twice.
        _toggleResolutionButton.onClick.AddListener(HandleToggleResolutionButtonPressed);
        _toggleFpsButton.onClick.AddListener(HandleToggleFpsButtonPressed);
        _toggleTargetDelayButton.onClick.AddListener(HandleToggleTargetDelayButtonPressed);

        // Labels show the enum member names from ToString, for example Resolution720 rather than a
        // pixel count.
        _toggleResolutionText.text = SOLBEZOCastRemoteDisplayManager.Singleton().Configuration.Resolution.ToString();
        _toggleFpsText.text = SOLBEZOCastRemoteDisplayManager.Singleton().Configuration.FrameRate.ToString();
        _toggleTargetDelayText.text = SOLBEZOCastRemoteDisplayManager.Singleton().Configuration.TargetDelay.ToString();
    }

    protected void HandleToggleResolutionButtonPressed()
    {
        // The configuration is edited on a local copy and then assigned back, so the change is
        // applied through the manager's setter.
        CastRemoteDisplayConfiguration config = SOLBEZOCastRemoteDisplayManager.Singleton().Configuration;
        config.Resolution = NextResolution(config.Resolution);
        // The label is set from the local copy before the copy is assigned to the manager.
        _toggleResolutionText.text = config.Resolution.ToString();
        SOLBEZOCastRemoteDisplayManager.Singleton().Configuration = config;
    }

    protected void HandleToggleFpsButtonPressed ()
    {
        CastRemoteDisplayConfiguration config = SOLBEZOCastRemoteDisplayManager.Singleton().Configuration;
        // Follows the same read, step, label and write-back order as the resolution handler.
        config.FrameRate = NextFps(config.FrameRate);
        _toggleFpsText.text = config.FrameRate.ToString();
        SOLBEZOCastRemoteDisplayManager.Singleton().Configuration = config;
    }

    protected void HandleToggleTargetDelayButtonPressed()
    {
        CastRemoteDisplayConfiguration config = SOLBEZOCastRemoteDisplayManager.Singleton().Configuration;
        // Follows the same read, step, label and write-back order as the resolution handler.
        config.TargetDelay = NextTargetDelay(config.TargetDelay);
        _toggleTargetDelayText.text = config.TargetDelay.ToString();
        SOLBEZOCastRemoteDisplayManager.Singleton().Configuration = config;
    }

    /// <summary>
    /// Steps through 480, 600, 720 and 1080, then wraps; any other value jumps to 720.
    /// </summary>
    protected CastRemoteDisplayResolution NextResolution (CastRemoteDisplayResolution resolution)
    {
        switch (resolution)
        {
            case CastRemoteDisplayResolution.Resolution480: return CastRemoteDisplayResolution.Resolution600;
            case CastRemoteDisplayResolution.Resolution600: return CastRemoteDisplayResolution.Resolution720;
            case CastRemoteDisplayResolution.Resolution720: return CastRemoteDisplayResolution.Resolution1080;
            // The highest resolution wraps back to the lowest, so four presses from Resolution600
            // return to Resolution600.
            case CastRemoteDisplayResolution.Resolution1080: return CastRemoteDisplayResolution.Resolution480;

            // An unlisted value lands on 720, so the next press moves on to 1080.
            default: return CastRemoteDisplayResolution.Resolution720;
        }
    }

    /// <summary>
    /// Steps through 15, 24, 25, 30 and 60 fps, then wraps; any other value jumps to 60.
    /// </summary>
    protected CastRemoteDisplayFrameRate NextFps(CastRemoteDisplayFrameRate fps)
    {
        switch (fps)
        {
            case CastRemoteDisplayFrameRate.Rate15fps: return CastRemoteDisplayFrameRate.Rate24fps;
            case CastRemoteDisplayFrameRate.Rate24fps: return CastRemoteDisplayFrameRate.Rate25fps;
            case CastRemoteDisplayFrameRate.Rate25fps: return CastRemoteDisplayFrameRate.Rate30fps;
            case CastRemoteDisplayFrameRate.Rate30fps: return CastRemoteDisplayFrameRate.Rate60fps;
            // Pressing at 60 fps wraps round to 15 fps.
            case CastRemoteDisplayFrameRate.Rate60fps: return CastRemoteDisplayFrameRate.Rate15fps;

            // An unlisted value lands on 60 fps, so the next press wraps to 15 fps.
            default: return CastRemoteDisplayFrameRate.Rate60fps;
        }
    }

    /// <summary>
    /// Steps through Delay1 to Delay4, then wraps; any other value jumps to Delay3.
    /// </summary>
    protected CastRemoteDisplayTargetDelay NextTargetDelay(CastRemoteDisplayTargetDelay targetDelay)
    {
        switch (targetDelay)
        {
            case CastRemoteDisplayTargetDelay.Delay1: return CastRemoteDisplayTargetDelay.Delay2;
            case CastRemoteDisplayTargetDelay.Delay2: return CastRemoteDisplayTargetDelay.Delay3;
            case CastRemoteDisplayTargetDelay.Delay3: return CastRemoteDisplayTargetDelay.Delay4;
            case CastRemoteDisplayTargetDelay.Delay4: return CastRemoteDisplayTargetDelay.Delay1;

            // An unlisted value lands on Delay3, so the next press moves on to Delay4.
            default: return CastRemoteDisplayTargetDelay.Delay3;
        }
    }
}
