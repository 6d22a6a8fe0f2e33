/*
 * Serializable entry pairing a sector generator with an integer frequency and a finite flag.
 */
using System;

[Serializable]
public struct SectorFrequency {
    public SectorGenerator sector;

    public int frequency;

    public bool finite;
}
