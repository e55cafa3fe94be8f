using UnityEngine;

// Keeps this object at its starting offset from a target while the target moves (e.g. with a
// scrolling list), but never past the two boundary objects on either axis.
public class FollowerWithBoundaries : MonoBehaviour
{
    [SerializeField] protected Transform _target;
    [SerializeField] protected Transform _minBoundary;
    [SerializeField] protected Transform _maxBoundary;

    protected Vector3 _offsetFromTarget;

    protected void Start()
    {
        _offsetFromTarget = transform.position - _target.position;
    }

    protected void LateUpdate()
    {
        Vector3 position = _target.position + _offsetFromTarget;
        Vector3 min = _minBoundary.position;
        Vector3 max = _maxBoundary.position;
        position.x = Mathf.Clamp(position.x, System.Math.Min(min.x, max.x), System.Math.Max(min.x, max.x));
        position.y = Mathf.Clamp(position.y, System.Math.Min(min.y, max.y), System.Math.Max(min.y, max.y));
        transform.position = position;
    }
}
