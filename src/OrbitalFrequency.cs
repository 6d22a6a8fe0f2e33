using System;

[Serializable]
public struct OrbitalFrequency {
    /// <summary>
    /// Weight of this orbital when chosen by frequency.
    /// </summary>
    public ProceduralOrbital orbital;

    public int frequency;

    public bool finite;
}
