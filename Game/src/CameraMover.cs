using UnityEngine;
using DG.Tweening;

/// <summary>
/// This class is used to simulate a camera movement by telling a ScreenManager to move to one side, 
/// simulating the camera moving to the other. This is useful for cases where you want to all ReceivingUIId objects to
/// have their positions in absolute world space, but actually want to act as if you're moving the camera.
/// </summary>
public class CameraMover
{
    protected SOLBEZODisplayType _displayType;
    protected bool _initialized;

    protected Vector3 _originalScreenWorldPos;
    protected Vector3 _cameraWorldPos;

    public CameraMover(SOLBEZODisplayType displayType)
    {
        _displayType = displayType;
    }

    /// <summary>
    /// Records the screen and camera positions only once, so they stay as reference points for
    /// every later offset.
    /// </summary>
    public void Initialize()
    {
        if (!_initialized)
        {
            _initialized = true;
            _originalScreenWorldPos = GetCurrentScreen().transform.position;
            _cameraWorldPos = GetCamera().transform.position;
        }
    }

    // positive offset pushes the camera far away, negative pulls it closer
    public void SimulateCameraZ(float newZ)
    {
        Initialize();

        // The screen moves by the opposite amount: a camera target 2 further out than the recorded
        // camera z places the screen 2 below its recorded z.
        float offsetFromCameraZ = newZ - _cameraWorldPos.z;
        Vector3 screenPos = GetCurrentScreen().transform.position;
        screenPos.z = _originalScreenWorldPos.z - offsetFromCameraZ;

        GetCurrentScreen().transform.position = screenPos;
    }

    public float GetSimulatedCameraZ()
    {
        // Reverses SimulateCameraZ, so getter and setter can back a tween with matching values.
        Initialize();
        float offsetFromCameraZ = _originalScreenWorldPos.z - GetCurrentScreen().transform.position.z;
        return _cameraWorldPos.z + offsetFromCameraZ;
    }

    public Tween TweenCameraZ(float zoomDistanceFromDefault, float zoomTime, Ease zoomEase = Ease.Unset, float delay = 0f, TweenCallback onComplete = null)
    {
        // The target is relative to the real camera, which this class never moves, so it stays
        // fixed across repeated zooms.
        float newCameraZ = GetCamera().transform.position.z + zoomDistanceFromDefault;

        var tween = DOTween.To(GetSimulatedCameraZ, SimulateCameraZ, newCameraZ, zoomTime)
                           .SetEase(zoomEase).SetDelay(delay);

        if (onComplete != null)
        {
            tween.OnComplete(onComplete);
        }

        return tween;
    }

    protected Camera GetCamera()
    {
        return CameraHelper.GetCameraFromDisplayType(_displayType);
    }

    public void SetCameraPos(Camera currentCamera, Vector3 newPosition, bool isWorldSpace = false)
    {
        // Initialize runs first so the first call records the original screen position before
        // anything has moved it.
        Initialize();

        if (isWorldSpace)
        {
            newPosition = ConvertWorldPositionToScreensWorldSpace(newPosition);
        }

        Vector3 offset = -newPosition;
        // Only x and y move; z is kept so the simulated zoom from SimulateCameraZ stays in place.
        offset.z = 0;

        RectTransform screen = GetCurrentScreen();
        Vector3 translation = _originalScreenWorldPos + offset;
        translation.z = screen.transform.position.z;

        screen.transform.position = translation;
    }

    public RectTransform GetCurrentScreenFromDisplayType(SOLBEZODisplayType displayType)
    {
        UIScreen currentScreen = (ScreenFlowStateMachine.Doubleton(displayType).GetState() as ScreenFlowState).managedScreen;
        return currentScreen.GetComponentInParent<WorldspaceCanvasCameraFitter>().rectTransform;
    }

    public RectTransform GetCurrentScreen()
    {
        return GetCurrentScreenFromDisplayType(_displayType);
    }

    public Vector3 ConvertWorldPositionToScreensWorldSpace(Vector3 position)
    {
        RectTransform screenRectTransform = GetCurrentScreen();

        // screenSpacePosition = position - screenWorldPos
        Vector3 screenSpacePosition = position - screenRectTransform.transform.position;

        return screenSpacePosition;
    }
}
