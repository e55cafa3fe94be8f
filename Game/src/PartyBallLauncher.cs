/*
 * Fires PartyBalls from a pool built in Start. LaunchPartyBall optionally plays a launch sound,
 * then takes a free ball and places it at the spawn point. It aims the ball along the launcher's z
 * rotation plus random spread, sets the ball's lifetime, activates it and launches it. When no
 * ball is free, nothing is launched, although the requested sound still plays.
 */
using UnityEngine;

public class PartyBallLauncher : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected PartyBall _partyBallPrefab;
    [SerializeField] protected RectTransform _spawnPoint;

    [Header("Settings")]
    [SerializeField] protected float _launchSpeed;
    [SerializeField] protected float _partyBallLifetime;
    [SerializeField] protected float _angleRandomness;

    protected ObjectPool _objPool;

    [Header("Pooling")]
    [SerializeField] protected int _poolSize = 20;

    private void Start()
    {
        // The prefab must carry a PoolableComponent; the balls are created under the launcher's
        // parent, so they are siblings of the launcher rather than its children.
        _objPool = new ObjectPool(_partyBallPrefab.gameObject.GetComponent<PoolableComponent>(), transform.parent, _poolSize);
    }

    public void LaunchPartyBall(bool playExplosion = true)
    {
        if (playExplosion)
        {
            AudioManager.Singleton().passPurchase.FireLauncher();
        }

        PoolableComponent poolableComponent = _objPool.TryGetObj();

        if (poolableComponent)
        {
            PartyBall partyBall = poolableComponent.gameObject.GetComponent<PartyBall>();

            AudioManager.Singleton().emoji.RandomEmoji();

            partyBall.rectTransform.anchoredPosition = RectTransformHelper.GetAdjustedAnchoredPosition(_spawnPoint, partyBall.rectTransform);

            //calculate proper velocity, relative to y-axis
            Vector3 direction = Quaternion.AngleAxis((Random.Range(-_angleRandomness, _angleRandomness) + rectTransform.localEulerAngles.z), Vector3.forward) * Vector3.up;
            Vector3 initialVelocity = direction.normalized * _launchSpeed;
            Vector2 initialVelocity_2D = (Vector2)initialVelocity;

            // Lifetime is assigned before activation.
            poolableComponent.Lifetime = _partyBallLifetime;
            poolableComponent.gameObject.SetActive(true);

            partyBall.LaunchMe(initialVelocity_2D);
        }
    }
}
