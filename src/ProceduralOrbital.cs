/*
 * Contract for generators that produce save data for something placed at an angle and distance
 * around a core.
 */
using System;
using UnityEngine;

public abstract class ProceduralOrbital : MonoBehaviour {
    public abstract float OrbitWidth { get;}

    public abstract PersistentData GenerateOrbit(PersistentData core, float angle, float distance, int depth, System.Random random);
}
