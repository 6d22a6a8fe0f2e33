using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// A place in the universe: the sector's grid position and the local position inside it. A sector
/// is 3000 units wide, so map coordinates are the sector plus the local position over 3000.
/// </summary>
[Serializable]
public class SuperCoordinates {
    public string universe;
    public int uX;
    public int uZ;
    public float localX;
    public float localZ;

    public SuperCoordinates() {
    }

    public SuperCoordinates(SuperCoordinates other) {
        universe = other.universe;
        uX = other.uX;
        uZ = other.uZ;
        localX = other.localX;
        localZ = other.localZ;
    }

    [JsonIgnore]
    public Vector3 MapCoordinates {
        get { return new Vector3(uX + localX / 3000f, 0, uZ + localZ / 3000f); }
    }

    /// <summary>
    /// Reads what GameSector.GetSectorId writes, "universe:x,y"; the local position is the origin.
    /// </summary>
    public static SuperCoordinates FromSectorId(string sectorId) {
        int colon = sectorId.LastIndexOf(':');
        string[] xy = sectorId.Substring(colon + 1).Split(',');

        var coordinates = new SuperCoordinates();
        coordinates.universe = sectorId.Substring(0, colon);
        coordinates.uX = int.Parse(xy[0]);
        coordinates.uZ = int.Parse(xy[1]);
        return coordinates;
    }
}
