/*
 * Picks prefabs at random by integer weight, or by name, from a list set in the inspector.
 * Initialize builds both the weighted selector and a name lookup. Awake runs it, and each getter
 * also runs it lazily when called before Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PrefabSelector : MonoBehaviour
{
    public List<PrefabSelection> selections;
    
    private Dictionary<string, GameObject> lookup;
    private WeightedSelector<GameObject> selector;

    private void Awake()
    {
        Initialize();
    }

    public void Initialize()
    {
        selector = new WeightedSelector<GameObject>();
        lookup = new Dictionary<string, GameObject>();
        foreach (var sel in selections)
        {
            // If the same prefab appears twice, the later weight overwrites the earlier one. In
            // the name lookup, the last prefab with a given name wins.
            selector[sel.prefab] = sel.weight;
            lookup[sel.prefab.name] = sel.prefab;
        }
    }

    public GameObject GetPrefab(string name)
    {
        if (lookup == null)
        {
            Initialize();
        }

        if (lookup.ContainsKey(name))
        {
            return lookup[name];
        }

        // Unknown names return null.
        return null;
    }

    public GameObject RandomPrefab()
    {
        if (lookup == null)
        {
            Initialize();
        }
        var selected = selector.ChooseElement();
        return selected;
    }

    public GameObject RandomPrefab(System.Random rand)
    {
        if (lookup == null)
        {
            Initialize();
        }
        // A caller-supplied System.Random drives the pick through its NextDouble value, which lies
        // in the range [0, 1).
        var selected = selector.ChooseElement(rand.NextDouble());
        return selected;
    }
}

[Serializable]
public class PrefabSelection
{
    public GameObject prefab;
    public int weight;
}
