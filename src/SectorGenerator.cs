/*
 * Base for sector generators. A subclass builds SectorData, and this class supplies the shared
 * steps. It adds a warp nexus for each connected sector that is not adjacent, placed
 * NEXUS_DISTANCE from the sector origin toward that sector. It also works out each object's
 * starting visibility from its prefab's base value plus every visibility modifier in the sector.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public abstract class SectorGenerator : MonoBehaviour
{
    /// <summary>
    /// Distance from a sector's origin to each of its nexus objects. It also serves as the default
    /// MaxRadius.
    /// </summary>
    public const float NEXUS_DISTANCE = 1000;

    /// <summary>
    /// Generates (or loads) the sector. 
    /// </summary>
    public abstract SectorData GenerateSector(
        string universe,
        SectorNodePlacement placement, 
        System.Random random);

    /// <summary> The max widith of contained content on either X or Z coordinates.</summary>
    public virtual float MaxRadius
    {
        get
        {
            return NEXUS_DISTANCE;
        }
    }

    /// <summary>
    /// Adds a nexus for all off-row sectors
    /// </summary>
    protected void AddNexusConnections(SectorData sectorData, SectorNodePlacement placement)
    {
        foreach (SectorNodePlacement connected in placement.connections)
        {
            // Sectors that touch, including diagonally, get no nexus. Only connections two or more
            // cells away in x or y get one.
            if (IsAdjacent(placement, connected))
            {
                continue;
            }

            AddNexusConnection(sectorData, placement, connected);
        }
    }

    /// <summary>
    /// Calculates the starting visibility for all objects in the sector
    /// </summary>
    protected void CalculateStartingVisibilities(SectorData sectorData)
    {
        //Position lookup
        List<KeyValuePair<IVisibilityModifier, Vector3>> visibilityModifiers = new List<KeyValuePair<IVisibilityModifier, Vector3>>();
        // First pass: collect each modifier prefab with its object's position. The second pass
        // needs all of these before it can sum them.
        foreach (PersistentData data in sectorData.persistents)
        {
            // The prefab gives the modifier and each object its own position.
            PersistentObject prefab = PersistentFactory.GetPrefab(data.prefabName);

            if (prefab is IVisibilityModifier)
            {
                IVisibilityModifier modifier = (IVisibilityModifier)prefab;
                Vector3 position = new Vector3(data.x, 0, data.z);
                visibilityModifiers.Add(new KeyValuePair<IVisibilityModifier, Vector3>(modifier, position));
            }
        }

        //Calculations
        foreach (PersistentData data in sectorData.persistents)
        {
            PersistentObject prefab = PersistentFactory.GetPrefab(data.prefabName);
            // Assumes every prefabName resolves to a prefab, because this dereferences it.
            Visible visible = prefab.GetComponent<Visible>();

            if (visible != null)
            {
                // Starts from the prefab's base value and adds each modifier's effect at its
                // distance. An object that is also a modifier adds its own effect at distance 0.
                data.lastVisibility = visible.baseVisibility;

                foreach (KeyValuePair<IVisibilityModifier, Vector3> modifier in visibilityModifiers)
                {
                    float distance = Vector3.Distance(new Vector3(data.x, 0, data.z), modifier.Value);
                    data.lastVisibility += modifier.Key.GetModifierAt(distance);
                }
            }
        }
    }

    private void AddNexusConnection(SectorData sectorData, 
        SectorNodePlacement start, 
        SectorNodePlacement destination)
    {
        // The arrival point is in the destination sector's local space, on its side facing back
        // toward this sector.
        Vector3 arrivalPosLocal = GetNexusLocalPosition(destination.coordinates, start.coordinates);
        // Example: start (0,0) and destination (3,4) give the direction (0.6, 0.8). The nexus is
        // then at (600, 0, 800), and the arrival point is at (-600, 0, -800) in sector (3,4).
        Vector3 nexusPosLocal = GetNexusLocalPosition(start.coordinates, destination.coordinates);

        WarpNexus nexusPrefab = PersistentFactory.GetPrefab("Warp Nexus") as WarpNexus;
        WarpNexusData nexusData = nexusPrefab.GetSaveData() as WarpNexusData;
        nexusData.persistentId = PersistentObject.GenerateID(sectorData.sectorId, nexusPrefab.prefabName);

        SuperCoordinates destSpace = new SuperCoordinates();
        destSpace.uX = destination.coordinates.x;
        destSpace.uZ = destination.coordinates.y;
        destSpace.localX = arrivalPosLocal.x;
        destSpace.localZ = arrivalPosLocal.z;
        nexusData.x = nexusPosLocal.x;
        nexusData.z= nexusPosLocal.z;
        nexusData.destination = destSpace;

        sectorData.persistents.Add(nexusData);
    }

    private bool IsAdjacent(SectorNodePlacement p1, SectorNodePlacement p2)
    {
        int diffX = p1.coordinates.x - p2.coordinates.x;
        int diffY = p1.coordinates.y - p2.coordinates.y;

        // Identical coordinates count as adjacent. As a result, a zero-length direction never
        // reaches GetNexusLocalPosition from AddNexusConnections.
        if (Mathf.Abs(diffX) > 1 || Mathf.Abs(diffY) > 1)
        {
            return false;
        }

        return true;
    }

    protected Vector3 GetNexusLocalPosition(SectorCoordinates sectorStart, SectorCoordinates sectorEnd)
    {
        float x = sectorEnd.x - sectorStart.x;
        float z = sectorEnd.y - sectorStart.y;
        // Normalising keeps every nexus at exactly NEXUS_DISTANCE, however far away the
        // destination sector is.
        Vector3 diff = new Vector3(x, 0, z).normalized;
        return diff * NEXUS_DISTANCE;
    }
}
