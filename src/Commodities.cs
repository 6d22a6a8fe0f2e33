/*
 * Keeps the ship's commodity counts in a dictionary that is filled from startingCommodities the
 * first time it is read. Every read and write goes through Current, so the starting list is used
 * once and is ignored after that, or after Data is assigned. Data turns the counts into a list of
 * CommodityQuantity and back again, and Adjust is the only method here that changes a count.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the ship carries. Its Data is saved with the ship.
/// </summary>
public class Commodities : MonoBehaviour {
    public List<CommodityQuantity> startingCommodities = new List<CommodityQuantity>();

    private Dictionary<Commodity, int> current;

    public int Crew {
        get { return GetCurrent(Commodity.CREW); }
    }

    public int Missiles {
        get { return GetCurrent(Commodity.MISSILES); }
    }

    /// <summary>
    /// Filled on first use so the starting values are read then; if a commodity appears twice in
    /// the starting list, the later quantity wins.
    /// </summary>
    private Dictionary<Commodity, int> Current {
        get {
            if (current == null) {
                current = new Dictionary<Commodity, int>();
                foreach (CommodityQuantity start in startingCommodities) {
                    current[start.commodity] = start.quantity;
                }
            }
            return current;
        }
    }

    public object Data {
        get {
            var list = new List<CommodityQuantity>();
            foreach (KeyValuePair<Commodity, int> entry in Current) {
                list.Add(new CommodityQuantity(entry.Key, entry.Value));
            }
            return list;
        }
        // Replaces every count at once, and the starting list is never read again. The value must
        // be a List<CommodityQuantity>, as the getter produces, or the cast throws.
        set {
            current = new Dictionary<Commodity, int>();
            foreach (CommodityQuantity quantity in (List<CommodityQuantity>) value) {
                current[quantity.commodity] = quantity.quantity;
            }
        }
    }

    /// <summary>
    /// A commodity that was never set reads as 0, because TryGetValue leaves the out value at its
    /// default.
    /// </summary>
    public int GetCurrent(Commodity commodity) {
        int quantity;
        Current.TryGetValue(commodity, out quantity);
        return quantity;
    }

    /// <summary>
    /// Adds a gain or takes a loss; nothing goes below zero.
    /// </summary>
    public void Adjust(Commodity commodity, int quantity) {
        // Example: 3 missiles adjusted by -5 gives Max(0, -2), so the count becomes 0.
        Current[commodity] = Mathf.Max(0, GetCurrent(commodity) + quantity);
    }
}
