using UnityEngine;

/// <summary>
/// Holds a sector's objects: authored ones under it make up a static sector, and at run time the
/// live sector is loaded under it.
/// </summary>
public class GameSector : MonoBehaviour {

    public static string GetSectorId(string universe, int x, int y) {
        return universe + ":" + x + "," + y;
    }

    /// <summary>
    /// Saves every living persistent under this sector but the player's ship; the caller sets the
    /// sector id. An authored object with no id is given one.
    /// </summary>
    public SectorData GetSaveData() {
        var sectorData = new SectorData();
        foreach (PersistentObject persistent in GetComponentsInChildren<PersistentObject>(true)) {
            if (persistent == Player.PlayerShip || !persistent.IsAlive) {
                continue;
            }

            PersistentData data = persistent.GetSaveData();
            if (string.IsNullOrEmpty(data.persistentId)) {
                data.persistentId = PersistentObject.GenerateID(name, data.prefabName);
            }
            sectorData.persistents.Add(data);
        }

        return sectorData;
    }
}
