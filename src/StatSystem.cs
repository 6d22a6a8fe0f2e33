using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ship's stats: the sum of its modules' values, damaged modules giving less where the stat
/// feels damage, plus every modifier of that stat.
/// </summary>
public class StatSystem : MonoBehaviour {
    private List<IStatModifier> modifiers = new List<IStatModifier>();
    private Ship ship;

    private void Awake() {
        ship = GetComponent<Ship>();
    }

    public float GetStatValue(Stat stat) {
        float value = 0;
        foreach (ShipModule module in ship.Modules) {
            foreach (ModuleStat moduleStat in module.stats) {
                if (moduleStat.stat == stat) {
                    value += moduleStat.damageEfficacy ? moduleStat.value * module.Health.Ratio : moduleStat.value;
                }
            }
        }

        foreach (IStatModifier modifier in modifiers) {
            if (modifier.GetModifies().Contains(stat)) {
                value += modifier.GetModifier(stat);
            }
        }

        return value;
    }

    public void AddStatModifier(IStatModifier modifier) {
        if (!modifiers.Contains(modifier)) {
            modifiers.Add(modifier);
        }
    }

    public void RemoveStatModifier(IStatModifier modifier) {
        modifiers.Remove(modifier);
    }
}
