using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps copies of a pooled prefab for reuse. A copy in the pool is inactive under the pool's
/// parent; a pool that shrinks keeps no more than its initial size, and none keeps more than its
/// maximum.
/// </summary>
public class ObjectPool {
    private PooledObject prefab;
    private int initialPoolSize;
    private int maxPoolSize;
    private bool shouldShrink;
    private Transform parent;
    private List<PooledObject> available = new List<PooledObject>();
    private List<PooledObject> inUse = new List<PooledObject>();

    public ObjectPool(PooledObject objToPool, int initialPoolSize, int maxPoolSize, bool shouldShrink, Transform parent) {
        prefab = objToPool;
        this.initialPoolSize = initialPoolSize;
        this.maxPoolSize = maxPoolSize;
        this.shouldShrink = shouldShrink;
        this.parent = parent;

        for (int i = 0; i < initialPoolSize; i++) {
            PooledObject pooled = Object.Instantiate(prefab);
            pooled.pool = this;
            Store(pooled);
        }
    }

    /// <summary>
    /// An active copy with no parent: a stored one, recommissioned, or a new one when none is left.
    /// </summary>
    public PooledObject GetObject() {
        PooledObject pooled;
        if (available.Count > 0) {
            pooled = available[available.Count - 1];
            available.RemoveAt(available.Count - 1);
            pooled.transform.SetParent(null);
            pooled.gameObject.SetActive(true);
            foreach (IPoolableComponent component in pooled.GetComponentsInChildren<IPoolableComponent>()) {
                component.Recommission();
            }
        } else {
            pooled = Object.Instantiate(prefab);
            pooled.pool = this;
        }

        inUse.Add(pooled);
        return pooled;
    }

    /// <summary>
    /// Takes back only a copy that it has handed out and that is still in use.
    /// </summary>
    public void ReturnObject(PooledObject pooled) {
        if (!inUse.Remove(pooled)) {
            return;
        }
        int keep = shouldShrink ? initialPoolSize : maxPoolSize;
        if (available.Count >= keep) {
            Object.Destroy(pooled.gameObject);
            return;
        }
        Store(pooled);
    }

    public void DecommissionAll() {
        foreach (PooledObject pooled in inUse.ToArray()) {
            if (pooled != null) {
                ReturnObject(pooled);
            }
        }
        inUse.Clear();
    }

    private void Store(PooledObject pooled) {
        pooled.gameObject.SetActive(false);
        pooled.transform.SetParent(parent, false);
        available.Add(pooled);
    }
}
