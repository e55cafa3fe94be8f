/*
 * Spawns short-lived sparkle effects at random spots inside a rect, in bursts at random intervals.
 * Start builds a fixed pool of sparkle instances under this transform and then switches the timer
 * on. Update counts time, and when the current interval has passed it queues a DOTween sequence
 * that calls SpawnSparkle once per sparkle in the burst, with a short gap between calls.
 * SpawnSparkle takes an inactive pooled instance in round-robin order, places it, starts its
 * scale-punch and rotation tweens, hands the tween duration to its PoolableComponent and activates
 * it. The _bDead flag set in OnDestroy stops sequence callbacks that fire after destruction from
 * touching the pool.
 */
using UnityEngine;
using DG.Tweening;

public class AmbientSparkleAnimator : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected RectTransform ambientSparklePrefab;
    [SerializeField] protected RectTransform bottomLeftCorner;
    [SerializeField] protected RectTransform topRightCorner;
    [Header("Settings")]
    [SerializeField] protected bool _setActiveOnStart = true;
    [SerializeField] protected float _minSpawnInterval = 0.8f;
    [SerializeField] protected float _maxSpawnInterval = 2f;
    [SerializeField] protected int _minSpawnCount = 1;
    [SerializeField] protected int _maxSpawnCount = 4;
    [SerializeField] protected float _spawnBurstInterval = 0.1f;

    [SerializeField] protected float _minSparkleLifetime = 0.4f;
    [SerializeField] protected float _maxSparkleLifetime = 0.8f;
    [SerializeField] protected float _minSparkleTargetScale = 0.3f;
    [SerializeField] protected float _maxSparkleTargetScale = 0.6f;
    [SerializeField] protected Ease _sparkleScaleEase = Ease.InOutFlash;
    [SerializeField] protected int _vibrato;
    [SerializeField] protected float _elasticity;
    [SerializeField] protected float _minAnglesToRotate = 30f;
    [SerializeField] protected float _maxAnglesToRotate = 90f;
    [SerializeField] protected Ease _rotationEase = Ease.InOutExpo;
    [Header("Sparkles Pool")]
    [SerializeField] protected int _sparklesPoolSize = 15;

    /// <summary>
    /// Slot where the next pool search starts, so searches cycle through the pool instead of always
    /// starting at slot 0.
    /// </summary>
    protected int _poolIdxTryNext = 0;
    protected PoolableComponent[] _poolSparkles;

    protected bool _active;
    protected bool _bDead;
    protected float _nextInterval;
    protected float _counter;

    private void Start()
    {
        InitPool();
        SetActive(_setActiveOnStart);
    }

    /// <summary>
    /// OnEnable runs before Start on the first enable, so the timer is already reset when Start
    /// calls SetActive again; on later re-enables this restarts the interval.
    /// </summary>
    private void OnEnable()
    {
        SetActive(_setActiveOnStart);
    }

    private void OnDestroy()
    {
        _bDead = true;
    }

    public void SetActive(bool active)
    {
        _active = active;
        ResetCounterAndCalculateNextInterval();
    }

    protected void ResetCounterAndCalculateNextInterval()
    {
        _counter = 0f;
        // Float Random.Range includes both ends, so with the defaults the next burst comes 0.8 to
        // 2 seconds later.
        _nextInterval = Random.Range(_minSpawnInterval, _maxSpawnInterval);
    }

    private void Update()
    {
        if (_active)
        {
            // At most one burst is queued per frame, however far the counter has passed the
            // interval.
            _counter += Time.deltaTime;
            if (_counter >= _nextInterval)
            {
                ResetCounterAndCalculateNextInterval();
                // The int overload of Random.Range excludes its upper bound, hence the +1: min 1
                // and max 4 yield 1, 2, 3 or 4 sparkles.
                int spawnCount = UnityEngine.Random.Range(_minSpawnCount, _maxSpawnCount + 1);

                // The sequence plays on its own; with 3 sparkles and a 0.1 s gap, spawns happen at
                // 0, 0.1 and 0.2 s and the sequence ends at 0.3 s.
                Sequence seq = DOTween.Sequence();

                for (int i = 0; i < spawnCount; i++)
                {
                    seq.AppendCallback(SpawnSparkle);
                    seq.AppendInterval(_spawnBurstInterval);
                }
            }
        }
    }

    private void SpawnSparkle()
    {
        // The burst sequence is not tied to this object, so a callback can run after OnDestroy;
        // this flag makes such calls do nothing.
        if (!_bDead)
        {
            RectTransform sparkleTransform = TryGetSparkle();

            // A null result means every pooled sparkle is active, and this spawn is silently
            // skipped.
            if (sparkleTransform != null)
            {
                sparkleTransform.localPosition = Vector3.zero;
                sparkleTransform.localRotation = Quaternion.identity;
                sparkleTransform.localScale = Vector3.one;
                sparkleTransform.anchoredPosition = Vector2.zero;
                sparkleTransform.anchoredPosition3D = Vector3.zero;

                Vector2 positionToSpawn = new Vector2();

                // Without both corners the range is symmetric around zero using this rect's size:
                // a 200-wide rect gives x in [-100, 100].
                if (bottomLeftCorner == null || topRightCorner == null)
                {
                    positionToSpawn.x = UnityEngine.Random.Range(-this.rectTransform.rect.width / 2f, this.rectTransform.rect.width / 2f);
                    positionToSpawn.y = UnityEngine.Random.Range(-this.rectTransform.rect.height / 2f, this.rectTransform.rect.height / 2f);
                }
                else
                {
                    // Both corners are turned into anchored positions for the sparkle, so the
                    // random x and y fall between the two corner values.
                    Vector2 bottomLeftRelativeToSparkle = RectTransformHelper.GetAdjustedAnchoredPosition(bottomLeftCorner, sparkleTransform);
                    Vector2 topRightRelativeToSparkle = RectTransformHelper.GetAdjustedAnchoredPosition(topRightCorner, sparkleTransform);
                    positionToSpawn.x = UnityEngine.Random.Range(bottomLeftRelativeToSparkle.x, topRightRelativeToSparkle.x);
                    positionToSpawn.y = UnityEngine.Random.Range(bottomLeftRelativeToSparkle.y, topRightRelativeToSparkle.y);
                }

                sparkleTransform.anchoredPosition = positionToSpawn;

                float scaleToPunchTo = UnityEngine.Random.Range(_minSparkleTargetScale, _maxSparkleTargetScale);
                float punchScaleDuration = UnityEngine.Random.Range(_minSparkleLifetime, _maxSparkleLifetime);
                // Scale starts at zero and the punch tween returns it to that start, so the
                // sparkle grows toward the punch amount and shrinks back over the same duration
                // used for its lifetime.
                sparkleTransform.localScale = Vector3.zero;
                sparkleTransform.DORestart();
                sparkleTransform.DOPunchScale(Vector3.one * scaleToPunchTo, punchScaleDuration, _vibrato, _elasticity).SetEase(_sparkleScaleEase);

                float angle = UnityEngine.Random.Range(_minAnglesToRotate, _maxAnglesToRotate);
                // Int range 0 to 2 gives 0 or 1, so half the sparkles turn the other way: 45
                // degrees becomes -45.
                int randomInt = UnityEngine.Random.Range(0, 2);
                if (randomInt == 1)
                {
                    angle *= -1f;
                }

                float startingAngle = UnityEngine.Random.Range(0f, 360f);
                sparkleTransform.localEulerAngles = new Vector3(0f, 0f, startingAngle);

                // LocalAxisAdd with SetRelative adds the turn to the random starting angle instead
                // of rotating to an absolute angle.
                sparkleTransform.DORotate(new Vector3(0f, 0f, angle), punchScaleDuration, RotateMode.LocalAxisAdd).SetEase(_rotationEase).SetRelative();

                PoolableComponent poolableComponent = sparkleTransform.gameObject.GetComponent<PoolableComponent>();
                if (poolableComponent != null)
                {
                    poolableComponent.Lifetime = punchScaleDuration;
                }

                // Activation comes last because TryGetSparkle treats any active instance as in
                // use.
                sparkleTransform.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Every prefab instance must carry a PoolableComponent, since TryGetSparkle reads the game
    /// object of each pool entry.
    /// </summary>
    protected void InitPool()
    {
        _poolIdxTryNext = 0;
        _poolSparkles = new PoolableComponent[_sparklesPoolSize];
        for (int i = 0; i < _sparklesPoolSize; ++i)
        {
            _poolSparkles[i] = Instantiate(ambientSparklePrefab, transform).gameObject.GetComponent<PoolableComponent>();
        }
    }

    /// <summary>
    /// Checks at most one full lap of the pool starting at _poolIdxTryNext, wrapping to 0. With 15
    /// slots and a next index of 14, it tries 14, then 0, 1 and onward; taking slot 14 sets the
    /// next index to 15, which the wrap turns into 0 on the following call. Returns null when all
    /// slots are active.
    /// </summary>
    protected RectTransform TryGetSparkle()
    {
        PoolableComponent poolable = null;
        int idxToTry = this._poolIdxTryNext;
        for (int i = 0; i < _sparklesPoolSize; ++i)
        {
            idxToTry = (idxToTry >= _sparklesPoolSize) ? 0 : idxToTry;
            if (!_poolSparkles[idxToTry].gameObject.activeInHierarchy)
            {
                poolable = _poolSparkles[idxToTry];
                this._poolIdxTryNext = idxToTry + 1;
                break;
            }

            idxToTry++;
        }

        return poolable != null ? poolable.GetComponent<RectTransform>() : null;
    }
}
