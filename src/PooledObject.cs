using System;
using UnityEngine;

/// <summary>
/// Marks a prefab whose copies a PrefabFactory keeps in a pool.
/// </summary>
public class PooledObject : MonoBehaviour {
    public int startPoolSize = 1;
    public int maxPoolSize = 10;

    [NonSerialized]
    public ObjectPool pool;

    /// <summary>
    /// Back to the pool it came from; a copy from no pool is destroyed.
    /// </summary>
    public void ReturnToPool() {
        if (pool != null) {
            pool.ReturnObject(this);
        } else {
            Destroy(gameObject);
        }
    }
}
