/*
 * Holds the data types for procedural sector layout: a branch asset listing node definitions, the
 * serialized node definition, and SectorCoordinates. SectorCoordinates is an integer grid key with
 * value equality, so it can be used in dictionaries and comparisons.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "Sector Branch", menuName = "Procedural/Sector Branch")]
public class SectorBranchDefinition : ScriptableObject
{
    public List<SectorNodeDefinition> nodeDefinitions;
}

[System.Serializable]
public class SectorNodeDefinition
{
    public float distance = 3f;
    public float distanceGrowth = 1f;

    public float angleDelta;
    public float placementVariance;

    public int repeat;

    public SectorType sectorType;
    public List<SectorBranchDefinition> branches;
}

public struct SectorCoordinates
{
    public int x;
    public int y;

    public SectorCoordinates(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public SectorCoordinates(Vector2 vector2)
    {
        // Mathf.Round sends .5 to the even integer, so (2.5, -1.5) becomes (2, -2).
        x = (int)Mathf.Round(vector2.x);
        y = (int)Mathf.Round(vector2.y);
    }

    public static bool operator ==(SectorCoordinates c1, SectorCoordinates c2)
    {
        return c1.x == c2.x && c1.y == c2.y;
    }
    public static bool operator !=(SectorCoordinates c1, SectorCoordinates c2)
    {
        return !(c1 == c2);
    }

    public override string ToString()
    {
        return "Sector Coordinates (" + x + "," + y + ")";
    }

    public override int GetHashCode()
    {
        // Example: (3, 2) hashes to 20003. Different coordinates can share a hash, such as (10000,
        // 0) and (0, 1), but Equals still tells them apart.
        return y * 10000 + x;
    }

    public override bool Equals(object obj)
    {
        if (!(obj is SectorCoordinates))
        {
            return false;
        }

        // Boxed values of other types are never equal to these coordinates.
        return this == (SectorCoordinates)obj;
    }
}
