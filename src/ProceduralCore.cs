/*
 * Base for sector core generators. It turns a placement into save data and can pick a random spot
 * for the core inside the sector.
 */
using System;
using UnityEngine;

public abstract class ProceduralCore : MonoBehaviour {
    public abstract PersistentData GenerateCore(SectorNodePlacement placement, string sectorId, System.Random random);

    /// <summary>
    /// Core radius. With the default of 1000, cores land within 500 of the sector center.
    /// </summary>
    public virtual float Radius {
        get {
            return 1000;
        }
    }

    protected Vector3 GetLocalPosition(SectorNodePlacement placement, System.Random random) {
        // Shrinks the placement disc by the core's radius, keeping the whole core inside a
        // 1500-unit sector radius.
        float sectorRadius = 1500f - Radius;
        float angle = UniverseGenerator.Range(0, 2 * Mathf.PI, random);
        float distance = UniverseGenerator.Range(0, sectorRadius, random);

        return new Vector3(Mathf.Cos(angle) * distance, 0, Mathf.Sin(angle) * distance);
    }
}
