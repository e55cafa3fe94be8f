using UnityEngine;

/// <summary>
/// Drifts at a constant velocity and deactivates itself when its lifetime runs out.
/// </summary>
public class MovableObject : RectTransformBehaviour
{
    [Header("Settings")]
    [SerializeField] protected float _minStartVelocityX;
    [SerializeField] protected float _maxStartVelocityX;
    [SerializeField] protected float _minStartVelocityY;
    [SerializeField] protected float _maxStartVelocityY;

    protected float _lifetimeSeconds;
    protected Vector2 _velocity;

    // Function called by Monobehaviour
    public void OnEnable()
    {
        // A fresh random velocity on every enable; SetVelocity must be called after enabling to
        // override it.
        _velocity = new Vector2(Random.Range(_minStartVelocityX, _maxStartVelocityX), Random.Range(_minStartVelocityY, _maxStartVelocityY));
    }

    // Function called by Monobehaviour
    public void OnDisable()
    {
        CancelInvoke();
    }

    // Function called by Monobehaviour
    void Start()
    {
    }

    // Function called by Monobehaviour
    private void Update()
    {
        // Tick movement
        UpdateMovement();
        
        // Tick lifetime
        _lifetimeSeconds -= Time.deltaTime;
        // With no lifetime set it starts at zero, so the object deactivates on its first Update.
        if(_lifetimeSeconds <= 0f)
        {
            gameObject.SetActive(false);
        }
    }

    // Function to update movement component
    protected void UpdateMovement()
    {
        // Move
        Vector2 curAnchoredPos = rectTransform.anchoredPosition;
        // Frame-rate independent, since the velocity is in units per second.
        curAnchoredPos += _velocity * Time.deltaTime;
        rectTransform.anchoredPosition = curAnchoredPos;
    }

    // Function to set velocity
    public void SetVelocity(Vector2 velocity)
    {
        _velocity = velocity;
    }

    // Function to get velocity
    public Vector2 GetVelocity()
    {
        return _velocity;
    }

    // Function to set lifetime
    public void SetLifetime(float lifetimeSeconds)
    {
        _lifetimeSeconds = lifetimeSeconds;
    }
}
