/*
 * Hands out instances of a configured list of prefabs, keyed by prefab name. Prefabs that carry a
 * PooledObject component are reused from pools. Init builds the name lookup and one ObjectPool for
 * each poolable prefab. GetInstance runs Init on first use, then draws from that name's pool when
 * there is one, or else instantiates a fresh copy.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class PrefabFactory : SerializedMonoBehaviour
{
    [Tooltip("List of prefabs that this factory can produce.")]
    public List<GameObject> prefabs;
    
    private Dictionary<string, GameObject> lookup;
    private Dictionary<string, ObjectPool> objectPools;

    public virtual GameObject GetInstance(GameObject prefab)
    {
        // Only the name is used, so any object that shares a name with a listed prefab resolves to
        // that prefab.
        return GetInstance(prefab.name);
    }
    public virtual GameObject GetInstance(string name)
    {
        if (lookup == null)
        {
            Init();
        }

        // Names that aren't in the prefabs list yield null rather than an error.
        if (!lookup.ContainsKey(name))
        {
            return null;
        }

        if (objectPools.ContainsKey(name))
        {
            var pooledObj = objectPools[name].GetObject();
            return pooledObj.gameObject;
        }
        return Instantiate(lookup[name]);
    }

    public void Init()
    {
        // Calling Init again replaces both dictionaries, so pools created earlier are no longer
        // tracked here.
        lookup = new Dictionary<string, GameObject>();
        objectPools = new Dictionary<string, ObjectPool>();
        foreach (var p in prefabs)
        {
            // With duplicate names the later prefab wins in the lookup, while CreatePool logs a
            // warning and keeps the first pool.
            lookup[p.name] = p;
            var po = p.GetComponent<PooledObject>();
            if (po != null)
            {
                CreatePool(po, po.startPoolSize, po.maxPoolSize, false);
            }
        }
    }

    public void CreatePool(PooledObject objToPool, int initialPoolSize, int maxPoolSize, bool shouldShrink)
    {

        if (objectPools.ContainsKey(objToPool.name))
        {
            Debug.LogWarning("Already created pool for " + objToPool.name);
            return;
        }
        // The pool is given this factory's transform, and its pool sizes come from the
        // PooledObject's own settings.
        var newPool = new ObjectPool(objToPool, initialPoolSize, maxPoolSize, shouldShrink, this.transform);
        objectPools.Add(objToPool.name, newPool);
    }

    public void RepoolAll()
    {
        foreach (var objectPool in objectPools.Values)
        {
            objectPool.DecommissionAll();
        }
    }
}
