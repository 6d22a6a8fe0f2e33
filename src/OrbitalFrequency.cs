/*
 * Serializable entry pairing a procedural orbital with an integer frequency and a finite flag.
 */
using System;

[Serializable]
public struct OrbitalFrequency {
    public ProceduralOrbital orbital;

    public int frequency;

    public bool finite;
}
