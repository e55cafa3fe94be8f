/*
 * Moves a UI element as a simple projectile. After LaunchMe sets the initial velocity, each frame
 * applies downward gravity, caps the falling speed and moves anchoredPosition by velocity times
 * deltaTime. The image can optionally be rotated to follow the path.
 */
using UnityEngine;

public class PartyBall : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected RectTransform _partyBallImage;

    [SerializeField] protected float _gravity = 2000f;
    [SerializeField] protected float _terminalVelocity = 2000f;

    protected Vector2 _velocity;
    protected bool _launched;
    [Header("Settings")]
    [SerializeField] protected bool _faceDirectionOfVelocity;

    private void Update()
    {
        if (_launched)
            UpdateMovement();
    }
    protected void UpdateMovement()
    {
        //update velocity/acceleration
        _velocity.y -= (_gravity * Time.deltaTime);

        //terminal speed
        if (_velocity.y < -_terminalVelocity)
            _velocity.y = -_terminalVelocity;

        //face direction of travel velocity
        if (_faceDirectionOfVelocity)
        {
            // Cross(forward, v) turns (vx, vy) into (-vy, vx), a vector perpendicular to the
            // velocity; it is flipped when moving left so the image keeps the same side up. For
            // example, (1, 0) and (-1, 0) both give up, meaning no rotation.
            Vector3 direction = Vector3.Cross(Vector3.forward, _velocity);
            if (_velocity.x < 0f)
                direction *= -1f;
            _partyBallImage.localRotation = Quaternion.FromToRotation(Vector3.up, direction);
        }

        //update position
        Vector2 anchoredPosition = rectTransform.anchoredPosition;
        anchoredPosition += (_velocity * Time.deltaTime);
        rectTransform.anchoredPosition = anchoredPosition;
    }
    public void LaunchMe(Vector2 initialVelocity)
    {
        _velocity = initialVelocity;
        _launched = true;
    }
}
