/*
 * Makes a star core's save data. It copies the attached Star's save data, gives it an id built
 * from the sector id and prefab name, and sets its x and z from GetLocalPosition for the
 * placement. The height of that position is not stored.
 */
using UnityEngine;
using Newtonsoft.Json;

public class ProceduralStar : ProceduralCore
{
    private Star _star;

    private Star Star
    {
        get
        {
            if (_star == null)
            {
                _star = GetComponent<Star>();
            }

            return _star;
        }
    }

    /// <summary>
    /// Generates save data for a given orbit
    /// </summary>
    public override PersistentData GenerateCore(SectorNodePlacement placement,
        string sectorId,
        System.Random random)
    {
        // A new id is needed for each sector, so the core can be told apart from stars in other
        // sectors.
        StarData starData = Star.GetSaveData() as StarData;
        starData.persistentId = PersistentObject.GenerateID(sectorId, Star.prefabName);
        Vector3 position = GetLocalPosition(placement, random);

        starData.x = position.x;
        starData.z = position.z;

        return starData;
    }
}
