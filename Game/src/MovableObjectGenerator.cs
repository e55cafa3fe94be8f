/*
 * Spawns pooled MovableObject instances at random points inside the rectangle marked by two corner
 * transforms, in random-sized batches at random intervals, each with a random lifetime. Start
 * builds a fixed pool of _maxObjectAlive instances. While active, Update counts time, and when the
 * interval elapses it picks a new interval and spawns a batch. Each spawn takes a pool entry whose
 * game object is inactive, positions it, sets its lifetime and switches it on, so an entry becomes
 * free again once it is deactivated. After a search finds the pool exhausted, further spawn
 * requests are refused for _overloadCooldown seconds.
 */
using UnityEngine;

public class MovableObjectGenerator : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected MovableObject movableObjectPrefab;
    [SerializeField] protected RectTransform bottomLeftCorner;
    [SerializeField] protected RectTransform topRightCorner;
    [SerializeField] protected RectTransform _optionalParent;

    [Header("Settings")]
    [SerializeField] protected bool _spawnOnStart;
    [SerializeField] protected float _minSpawnInterval;
    [SerializeField] protected float _maxSpawnInterval;
    [SerializeField] protected int _minSpawnCount;
    [SerializeField] protected int _maxSpawnCount;
    [SerializeField] protected float _minObjectLifetime;
    [SerializeField] protected float _maxObjectLifetime;

    [SerializeField] protected int _maxObjectAlive = 20;
    [SerializeField] protected float _overloadCooldown = 0.1f; //minimum seconds that have to pass in between overload occurrences

    protected MovableObject[] _arrObjPool;
    protected int _poolIdxTryNext; //index to start looking for available object in pool (obj_pool[_poolIdxTryNext] vs obj_pool[0])
    protected float _overloadTimeLast = 0f;

    protected bool _active;
    protected float _nextInterval;
    protected float _counter;

    private void Start()
    {
        if (_spawnOnStart)
            SetActive(true);

        InitializePool();
    }

    private void Update()
    {
        if (_active)
        {
            _counter += Time.deltaTime;
            // The counter is reset to zero instead of having the interval subtracted, so at most
            // one batch spawns per frame even if a long frame covers several intervals.
            if (_counter >= _nextInterval)
            {
                ResetCounterAndCalculateNextInterval();
                // The integer Random.Range excludes its upper bound, hence the +1: min 1 and max 3
                // yield 1, 2 or 3.
                int numToSpawn = Random.Range(_minSpawnCount, _maxSpawnCount + 1);

                for (int i = 0; i < numToSpawn; ++i)
                    SpawnMoveableObject();
            }
        }
    }

    public void SetActive(bool active)
    {
        _active = active;
        // Any call restarts the timer, so after SetActive(true) the first batch waits a fresh
        // random interval.
        ResetCounterAndCalculateNextInterval();
    }

    protected void ResetCounterAndCalculateNextInterval()
    {
        _counter = 0f;
        _nextInterval = Random.Range(_minSpawnInterval, _maxSpawnInterval);
    }

    protected bool SpawnMoveableObject()
    {
        MovableObject moveableObject = TryGetAvailableObject();

        // When the pool is exhausted or within the overload cooldown, nothing spawns and false is
        // returned.
        if (moveableObject)
        {
            PositionMoveableObject(moveableObject.rectTransform);
            SetMovableObjectLifetime(moveableObject);
            moveableObject.gameObject.SetActive(true);
        }
        return moveableObject != null;
    }
    protected virtual MovableObject InstantiateMovableObject()
    {
        /*Overridden in derived class*/
        MovableObject movableObject = null;
        if (_optionalParent != null) movableObject = Instantiate(movableObjectPrefab, _optionalParent);
        else movableObject = Instantiate(movableObjectPrefab, transform);
        return movableObject;
    }
    protected void PositionMoveableObject(RectTransform moveableObject)
    {
        Vector2 newPosition;

        newPosition = new Vector2();
        Vector2 bottomLeftPosition = RectTransformHelper.GetAdjustedAnchoredPosition(bottomLeftCorner, moveableObject);
        Vector2 topRightPosition = RectTransformHelper.GetAdjustedAnchoredPosition(topRightCorner, moveableObject);
        // Each axis is drawn independently between the two adjusted corner values, giving a
        // uniform point in the rectangle.
        newPosition.x = Random.Range(bottomLeftPosition.x, topRightPosition.x);
        newPosition.y = Random.Range(bottomLeftPosition.y, topRightPosition.y);
        moveableObject.anchoredPosition = newPosition;
    }
    protected void SetMovableObjectLifetime(MovableObject movableObject)
    {
        float lifetime = Random.Range(_minObjectLifetime, _maxObjectLifetime);
        movableObject.SetLifetime(lifetime);
    }
    protected void InitializePool()
    {
        // Repeated calls do nothing; the array length is fixed from _maxObjectAlive here, and
        // TryGetAvailableObject scans using _maxObjectAlive, so the two must stay equal.
        if (_arrObjPool == null) //not yet initialized
        {
            _poolIdxTryNext = 0;
            // With -1 the first search always passes the cooldown check: at time 0.05, 0.05 - (-1)
            // > 0.1, whereas the initial 0 would give 0.05 > 0.1 and refuse it.
            _overloadTimeLast = -1f;

            _arrObjPool = new MovableObject[_maxObjectAlive];
            for (int i = 0; i < _maxObjectAlive; ++i)
            {
                _arrObjPool[i] = InstantiateMovableObject();
            }
        }
    }
    protected MovableObject TryGetAvailableObject()
    {
        MovableObject obj = null;
        float time_current = Time.time;

        // Within the cooldown after a failed search, null is returned without scanning.
        if ((time_current - _overloadTimeLast) > _overloadCooldown)
        {
            // Round-robin scan starting at _poolIdxTryNext and wrapping; with 20 entries and a
            // start of 18 it checks 18, 19, 0, …, 17, visiting each entry once.
            int idx = _poolIdxTryNext;
            for (int i = 0; i < _maxObjectAlive; ++i)
            {
                idx = (idx >= _maxObjectAlive) ? 0 : idx;
                if (!_arrObjPool[idx].gameObject.activeInHierarchy)
                {
                    obj = _arrObjPool[idx];
                    // The next search starts just after the entry handed out, wrapping 19 to 0 for
                    // a pool of 20.
                    _poolIdxTryNext = ((idx + 1) >= _maxObjectAlive) ? 0 : (idx + 1);
                    break;
                }
                idx++;
            }

            //if didn't find one, next time will be an overload
            if (obj == null)
            {
                // Recording the failure time starts the cooldown window.
                _overloadTimeLast = time_current;
            }
        }

        return obj;
    }
}
