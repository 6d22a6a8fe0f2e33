using System;

[Serializable]
public struct SectorFrequency {
    /// <summary>
    /// Weight of this sector generator when chosen by frequency.
    /// </summary>
    public SectorGenerator sector;

    public int frequency;

    public bool finite;
}
