using UnityEngine;
using Newtonsoft.Json;

public class ProceduralPlanet : ProceduralOrbital
{
    /// <summary>
    /// Cached planet component
    /// </summary>
    private Planet _planet;

    public float averageSize = 50;
    public float sizeDistribution = 10;

    public float averageRotation = 120;
    public float rotationDistribution = 20;

    /// <summary>
    /// Planet component if attached
    /// </summary>
    private Planet Planet
    {
        get
        {
            if (_planet == null)
            {
                _planet = GetComponent<Planet>();
            }

            return _planet;
        }
    }

    /// <summary>
    /// The width on the orbit, including positive and negative size.
    /// </summary>
    public override float OrbitWidth
    {
        get
        {
            // Four standard deviations on top of the mean, the widest scale this planet can take
            // up. With the defaults 50 + 10 * 4 = 90 units of orbit, which the sector generator
            // adds to its running radius.
            return averageSize + sizeDistribution * 4;
        }
    }

    /// <summary>
    /// Generates save data for a given orbit
    /// </summary>
    public override PersistentData GenerateOrbit(PersistentData core,
        float angle,
        float distance,
        int depth,
        System.Random random)
    {
        // Starts from the prefab's own save data, so any fields not set below keep the prefab's
        // values.
        PlanetData planetData = Planet.GetSaveData() as PlanetData;

        //Set the position along the orbit
        planetData.x = core.x + Mathf.Cos(angle) * distance;
        // The angle is in radians and sits on the XZ plane around the core; y is never set here.
        planetData.z = core.z + Mathf.Sin(angle) * distance;

        //Set the seed
        planetData.seed = random.Next();

        //Set size
        planetData.scale = UniverseGenerator
            .NormalDistribution(averageSize, sizeDistribution, random);

        // The normal draw is clamped to half and one and a half times the mean. With the default
        // mean of 50 that keeps scale within 25 to 75.
        if (planetData.scale < averageSize * 0.5f)
        {
            planetData.scale = averageSize * 0.5f;
        }

        if (planetData.scale > averageSize * 1.5f)
        {
            planetData.scale = averageSize * 1.5f;
        }

        //Rotation period
        planetData.rotationPeriod =
            UniverseGenerator.NormalDistribution(averageRotation, rotationDistribution, random);

        // Only a lower bound is set: a tail draw can give a very long period, but never one below
        // 30.
        if (planetData.rotationPeriod < 30)
        {
            planetData.rotationPeriod = 30;
        }

        //Set the level
        planetData.level = depth;

        // The orbit link is filled in only when the data holds an "Orbit" entry; without it the
        // planet keeps its position but knows nothing of its core.
        OrbitData orbit = (OrbitData)planetData.FindData("Orbit");
        if (orbit != null)
        {
            orbit.orbittedId = core.persistentId;
            orbit.angle = angle;
            orbit.distance = distance;
        }

        return planetData;
    }
}
