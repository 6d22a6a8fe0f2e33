/*
 * Serializable record of a stat, its integer value and a damageEfficacy flag.
 */
using System;

[Serializable]
public struct ModuleStat {
    public Stat stat;

    public int value;

    public bool damageEfficacy;
}
