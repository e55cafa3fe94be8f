/*
 * Runs a timed camera shake. DoCameraShake arms it with settings and a center point.
 * UpdateCameraShake must then be called every frame with that frame's delta time: it moves the
 * camera to random offsets around the center until the duration runs out, then puts the camera
 * back on the center. All camera moves go through UIManager's cameraMover for this display type.
 * ShakeCamera reaches the instance owned by the display's current screen through the screen flow
 * state machine.
 */
using UnityEngine;

[System.Serializable]
public class CameraShaker
{
    [System.Serializable]
    public struct CameraShakeSettings
    {
        public float shakeDuration;
        public float minTimeBetweenShakes;
        public float maxTimeBetweenShakes;
        public float maxShakeRadius;
        public float minShakeRadius;
    }

    protected SOLBEZODisplayType _displayType;

    protected Camera _camera;
    protected Vector3 _originalCameraPosInScreensWorldSpace;

    protected float _timeTillNextShake;
    protected float _tempShakeCounter;
    protected float _shakeCounter;

    protected bool _shaking;

    protected CameraShakeSettings _settings;

    public CameraShaker (Camera camera, CameraShakeSettings settings, SOLBEZODisplayType displayType)
    {
        _displayType = displayType;
        _camera = camera;
        _originalCameraPosInScreensWorldSpace = _camera.transform.position;
        _settings = settings;
    }

    public void UpdateCameraShake (float deltaTime)
    {
        if (_shaking)
        {
            if (_shakeCounter <= _settings.shakeDuration)
            {
                _shakeCounter += deltaTime;
                _tempShakeCounter += deltaTime;

                // On an instance's first shake, _timeTillNextShake is still zero, so the first
                // update after arming jumps at once.
                if (_tempShakeCounter >= _timeTillNextShake)
                {
                    _tempShakeCounter = 0; // reset

                    // Progress through the shake runs from 0 to 1. As it rises, pauses between
                    // jumps grow from the min time to the max time and the radius shrinks from max
                    // to min. For example, with duration 1 and counter 0.5, both the pause and the
                    // radius sit halfway between their bounds.
                    float lerp = Mathf.InverseLerp(0, _settings.shakeDuration, _shakeCounter);
                    _timeTillNextShake = Mathf.Lerp(_settings.minTimeBetweenShakes, _settings.maxTimeBetweenShakes, lerp);
                    float radius = Mathf.Lerp(_settings.maxShakeRadius, _settings.minShakeRadius, lerp);
                    Vector3 randomOffset = new Vector3(Random.Range(-radius, radius), Random.Range(-radius, radius), 0);

                    UIManager.Doubleton(_displayType).cameraMover.SetCameraPos(_camera, _originalCameraPosInScreensWorldSpace + randomOffset, false);
                }
            }
            else
            {
                _shaking = false;
                UIManager.Doubleton(_displayType).cameraMover.SetCameraPos(_camera, _originalCameraPosInScreensWorldSpace, false);
            }
        }
    }

    public void DoCameraShake (CameraShakeSettings settings, bool takeCurrentPosAsCenter = true)
    {
        _settings = settings;

        // The center is recaptured only when no shake is running, so a shake started mid-shake
        // keeps the old center instead of a displaced position. z comes from the camera itself.
        if (takeCurrentPosAsCenter && !_shaking)
        {
            _originalCameraPosInScreensWorldSpace = UIManager.Doubleton(_displayType).cameraMover.ConvertWorldPositionToScreensWorldSpace(_camera.transform.position);
            _originalCameraPosInScreensWorldSpace.z = _camera.transform.position.z; // copy original z pos
        }

        _shakeCounter = _tempShakeCounter = 0;
        _shaking = true;
    }
    public static void ShakeCamera (SOLBEZODisplayType displayType, CameraShakeSettings settings, bool takeCurrentPosAsCenter = true)
    {
        (ScreenFlowStateMachine.Doubleton(displayType).GetState() as ScreenFlowState).managedScreen.DoCameraShake(settings, takeCurrentPosAsCenter);
    }
}
