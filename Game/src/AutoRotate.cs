/*
 * Spins a referenced object around its local Z axis each frame at a fixed number of degrees per
 * second.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    [Header("References")]
    [SerializeField]
    protected GameObject _objectToRotate;

    [Header("Settings")]
    [SerializeField]
    protected float _anglesPerSecond;

    //--------------------//
    private void Update()
    {
        Vector3 eulerAngles = _objectToRotate.transform.localEulerAngles;
        // Scaling by deltaTime keeps the speed frame-rate independent: at 90 and a 0.5 s frame,
        // the angle grows 45 degrees.
        eulerAngles.z += _anglesPerSecond * Time.deltaTime;
        _objectToRotate.transform.localEulerAngles = eulerAngles;
    }
}
