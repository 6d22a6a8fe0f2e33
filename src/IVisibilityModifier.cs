/*
 * Contract giving a persistent object and a float modifier that depends on distance.
 */
using UnityEngine;

public interface IVisibilityModifier {
    PersistentObject Persistent { get; }

    float GetModifierAt(float distance);

}
