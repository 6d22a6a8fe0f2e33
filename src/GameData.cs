using System;
using System.Collections.Generic;

/// <summary>
/// A whole game: every sector's objects and the player.
/// </summary>
[Serializable]
public class GameData {
    public List<SectorData> sectors = new List<SectorData>();
    public PlayerData playerData;

    /// <summary>
    /// Replaces the sector with the same id, or adds it when there is none.
    /// </summary>
    public void SetSectorData(SectorData sectorData) {
        int index = sectors.FindIndex(s => s.sectorId == sectorData.sectorId);
        if (index >= 0) {
            sectors[index] = sectorData;
        } else {
            sectors.Add(sectorData);
        }
    }
}
