/*
 * Picks keys at random with probability proportional to integer weights, and also serves as a
 * dictionary from key to weight. A dictionary holds the weights, a parallel list fixes the walk
 * order, and a running sum spares re-adding weights on each pick. A separate default frequency
 * enlarges the total without belonging to any key, so that share of picks returns default.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeightedSelector<TKey> : IDictionary<TKey, int> {
    Dictionary<TKey, int> _dictionary = new Dictionary<TKey, int>();

    List<TKey> _list = new List<TKey>();

    /// <summary>
    /// Sum of all keyed weights, excluding the default frequency; Add and Remove keep it in step.
    /// </summary>
    int _totalValue = 0;

    int _defaultFreq = 0;

    public int TotalValue => _totalValue + _defaultFreq;

    public TKey ChooseElement() {
        return ChooseElement(Random.Range(0f, 1f));
    }

    /// <summary>
    /// Scales random to the full total and walks keys in list order, returning the first whose
    /// cumulative weight exceeds the target. With A=2, B=3 and default 5, random 0.4 gives target
    /// 4: the running sum goes 2, then 5, so B is chosen; random 0.8 gives 8, past 5, so default is
    /// returned. Zero-weight keys are never chosen.
    /// </summary>
    public TKey ChooseElement(double random) {
        if (random < 0 || random > 1) {
            throw new System.Exception("ChooseElement expects a value between 0-1");
        }
        var total = 0;
        double targetValue = random * (_totalValue + _defaultFreq);
        foreach (var key in _list) {
            total += _dictionary[key];
            if (targetValue < total) {
                return key;
            }
        }
        return default;
    }

    public bool ContainsKey(TKey key) {
        return _dictionary.ContainsKey(key);
    }

    /// <summary>
    /// Duplicate keys throw from the inner dictionary before the list or the total change.
    /// </summary>
    public void Add(TKey key, int value) {
        if (key == null) {
            throw new System.Exception("Null keys not supported.");
        } else if (value < 0) {
            throw new System.Exception("Negative frequency not allowed.");
        }
        _dictionary.Add(key, value);
        _list.Add(key);
        _totalValue += value;
    }

    public void SetDefaultFrequency(int freq) {
        _defaultFreq = freq;
    }

    public bool Remove(TKey key) {
        if (key == null) {
            throw new System.Exception("Key cannot be null");
        }
        // Removing from the list first does no harm for an absent key, since List.Remove then just
        // returns false.
        _list.Remove(key);
        if (_dictionary.ContainsKey(key)) {
            _totalValue -= _dictionary[key];
            _dictionary.Remove(key);
            return true;
        }
        return false;
    }

    public bool TryGetValue(TKey key, out int value) {
        return _dictionary.TryGetValue(key, out value);
    }

    public void Add(KeyValuePair<TKey, int> item) {
        Add(item.Key, item.Value);
    }

    public void Clear() {
        _dictionary.Clear();
        _list.Clear();
        _totalValue = 0;
    }

    public bool Contains(KeyValuePair<TKey, int> item) {
        return ((IDictionary<TKey, int>)_dictionary).Contains(item);
    }

    public void CopyTo(KeyValuePair<TKey, int>[] array, int arrayIndex) {
        ((IDictionary<TKey, int>)_dictionary).CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Removes only when both the key and its weight match the pair.
    /// </summary>
    public bool Remove(KeyValuePair<TKey, int> item) {
        return Contains(item) && Remove(item.Key);
    }

    public IEnumerator<KeyValuePair<TKey, int>> GetEnumerator() {
        return _dictionary.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return _dictionary.GetEnumerator();
    }

    /// <summary>
    /// A null key reads or writes the default frequency instead of a keyed weight.
    /// </summary>
    public int this[TKey key] {
        get {
            if (key == null) {
                return _defaultFreq;
            }
            return _dictionary[key];
        }
        set {
            if (key == null) {
                SetDefaultFrequency(value);
                return;
            }
            if (value < 0) {
                throw new System.Exception("Negative frequency not allowed.");
            }
            // Replacing by Remove then Add moves the key to the end of the selection order.
            Remove(key);
            Add(key, value);

        }
    }

    public ICollection<TKey> Keys => _dictionary.Keys;

    public ICollection<int> Values => _dictionary.Values;

    public int Count => _dictionary.Count;

    public bool IsReadOnly => ((IDictionary<TKey, int>)_dictionary).IsReadOnly;
}
