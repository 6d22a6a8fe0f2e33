/*
 * Contract listing stats an object modifies, with integer modifiers, optionally
 * position-dependent.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IStatModifier {
    public List<Stat> GetModifies();

    public int GetModifier(Stat stat);

    public int GetModifier(Stat stat, Vector3 coordinates);
}
