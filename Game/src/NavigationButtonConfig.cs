/*
 * Keeps tuning values for navigation button rotation, scaling and click feedback on one scene
 * component, reached through a static accessor. navButtonAnglesToRotatePerUnit divides the maximum
 * rotation by the input library's required swipe length the first time it is read, then caches the
 * result.
 */
using EasyInput.Core;
using UnityEngine;

public class NavigationButtonConfig : MonoBehaviour
{
    public float navButtonInternalContentClickDownMaxDistance = 0.0f;

    [Header( "AppleTV Configuration" )]
    public float navButtonMaxAnglesToRotate = 5.0f;
    public float navButtonRotationLerpDownRate = 5.0f;
    public float navButtonRotationLerpUpRate = 10.0f;
    public float navButtonSelectionScale = 1.2f;
    public float navButtonClickDownScale = 0.9f;
    public float navButtonInternalContentSelectedMaxScale = 1.1f;
    public float navButtonInternalContentSelectedMaxDistance = 300.0f;
    public float navButtonInternalContentClickDownMaxScale = 1.0f;
    public float navButtonScaleUpTime = 0.1f;
    public float navButtonScaleDownTime = 0.8f;
    public float navButtonPivotDistance = 100.0f;
    public float navButtonRequiredLerpPercent = 0.4f;

    public float rotationLerpThreshold = 1.0f;


    // Properties:
    float _navButtonAnglesToRotatePerUnit = -1;
    public float navButtonAnglesToRotatePerUnit
    {
        get
        {
            // -1 marks the value as not yet computed. Example: 5 over a required swipe length of
            // 50 gives 0.1. Changes to either input after the first read are not picked up.
            if( _navButtonAnglesToRotatePerUnit == -1 )
            {
                _navButtonAnglesToRotatePerUnit = navButtonMaxAnglesToRotate / EasyInputHelper.mInstance.requiredSwipeLength;
            }

            return _navButtonAnglesToRotatePerUnit;
        }
    }

    protected static NavigationButtonConfig _singleton;

    void Awake()
    {
        _singleton = this;
    }

    public static NavigationButtonConfig Singleton()
    {
        return _singleton;
    }
}
