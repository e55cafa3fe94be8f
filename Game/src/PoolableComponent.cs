/*
 * Turns the GameObject off once a set lifetime runs out. A lifetime of zero or less means it never
 * expires.
 */
using UnityEngine;

public class PoolableComponent : MonoBehaviour
{
    protected float _lifetime = -1.0f;
    public float Lifetime { set { _lifetime = value; } }

    private void LateUpdate()
    {
        if (_lifetime > 0.0f)
        {
            _lifetime -= Time.deltaTime;
            // The countdown stops at or below zero, so the object needs a new positive Lifetime
            // before it can expire again.
            if (_lifetime <= 0.0f)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
