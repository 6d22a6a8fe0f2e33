/*
 * Orbital generator that positions nebula save data at an offset from the core and draws its
 * maximum range from a normal distribution.
 */
using UnityEngine;

public class ProceduralNebula : ProceduralOrbital {
    private Nebula _nebula;

    public float averageRange = 1000;

    public float rangeDistribution = 200;

    /// <summary>
    /// Finds the Nebula component on first use and caches it.
    /// </summary>
    private Nebula Nebula {
        get {
            if (_nebula == null) {
                _nebula = GetComponent<Nebula>();
            }

            return _nebula;
        }
    }

    /// <summary>
    /// The nebula reports no orbit width.
    /// </summary>
    public override float OrbitWidth {
        get {
            return 0;
        }
    }

    public override PersistentData GenerateOrbit(PersistentData core, float angle, float distance, int depth, System.Random random) {
        var saveData = this.Nebula.GetSaveData() as NebulaData;

        // Polar offset from the core's position.
        saveData.x = core.x + (Mathf.Cos(angle) * distance);
        saveData.z = core.z + (Mathf.Sin(angle) * distance);

        // Mean 1000 and spread 200 by default.
        saveData.maxRange = UniverseGenerator.NormalDistribution(averageRange, rangeDistribution, random);

        return saveData;
    }
}
