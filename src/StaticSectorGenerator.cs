/*
 * Returns the save data of a GameSector on the same object, with its sectorId recomputed from the
 * universe and coordinates. It adds no nexus objects and computes no visibility.
 */
using UnityEngine;

/// <summary>
/// Loads sector data from a GameSector component
/// </summary>
public class StaticSectorGenerator : SectorGenerator
{
    public override SectorData GenerateSector(string universe,
        SectorNodePlacement placement,
        System.Random random)
    {
        GameSector gameSector = GetComponent<GameSector>();
        SectorData sectorData = gameSector.GetSaveData();
        sectorData.sectorId = GameSector.GetSectorId(universe, placement.coordinates.x, placement.coordinates.y);

        return sectorData;
    }
}
