/*
 * Fixed-size pool of PoolableComponent copies. The constructor instantiates poolSize copies under
 * a parent. TryGetObj returns the next inactive copy in round-robin order, or null when all are
 * active, and leaves activating it to the caller. DisableAll switches every copy off.
 */
using UnityEngine;

public class ObjectPool
{
    //internal object pooling
    protected PoolableComponent[] _arrPool;
    protected int _poolSize;
    protected int _idxTryNext;

    public ObjectPool(PoolableComponent objPrefab, Transform parent, int poolSize)
    {
        InitPool(objPrefab, parent, poolSize);
    }

    //returns true if pooling setup succesfully
    protected bool InitPool(PoolableComponent objPrefab, Transform parent, int poolSize)
    {
        bool success = false;
        // For a size of zero or less, or a null prefab, nothing is created; _poolSize stays 0, so
        // TryGetObj returns null and DisableAll does nothing.
        if ((poolSize > 0) && (objPrefab != null))
        {
            // The prefab is deactivated first so every copy starts inactive and therefore counts
            // as free.
            objPrefab.gameObject.SetActive(false);

            _idxTryNext = 0;
            _poolSize = poolSize;
            _arrPool = new PoolableComponent[poolSize];
            for (int i = 0; i < poolSize; ++i)
            {
                _arrPool[i] = Object.Instantiate(objPrefab, parent);
            }
            success = true;
        }
        return success;
    }
    public PoolableComponent TryGetObj()
    {
        PoolableComponent obj = null;

        int idx = _idxTryNext;
        for (int i = 0; i < _poolSize; ++i)
        {
            idx = (idx >= _poolSize) ? 0 : idx;
            if (!_arrPool[idx].gameObject.activeInHierarchy)
            {
                obj = _arrPool[idx];
                // This can equal _poolSize; the wrap check at the start of the next scan turns it
                // back to 0.
                _idxTryNext = (idx + 1);
                break;
            }
            idx++;
        }
        return obj;
    }
    public void DisableAll()
    {
        for (int i = 0; i < _poolSize; ++i)
        {
            _arrPool[i].gameObject.SetActive(false);
        }
    }
}
