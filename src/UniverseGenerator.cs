/*
 * Base for universe generators. It also provides seeded random helpers that the sector and orbit
 * generators use: a uniform range, a normal sample, and an in-place shuffle.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using Newtonsoft.Json;

public abstract class UniverseGenerator : MonoBehaviour
{
    public string universe = "alpha";

    /// <summary>
    /// Generates sector
    /// </summary>
    public abstract void GenerateSectors(int seed, GameData gameData);

    public static float Range(float min, float max, System.Random rand)
    {
        // Gives a uniform value in [min, max), because NextDouble never returns 1.
        float range = max - min;
        return min + (float)(range * rand.NextDouble());
    }

    public static float NormalDistribution(float mean, float stdDeviation, System.Random random)
    {
        // Subtracting from 1 gives a value in (0, 1], so Log(u1) is never applied to zero.
        float u1 = (float)(1.0 - random.NextDouble());
        float u2 = (float)(1.0 - random.NextDouble());
        // This is the Box–Muller transform: one standard normal sample from two uniforms. When u1
        // is 1 the radius is 0 and the mean is returned.
        float randStdNormal = Mathf.Sqrt(-2.0f * Mathf.Log(u1)) *
                     Mathf.Sin(2.0f * Mathf.PI * u2);
        return mean + stdDeviation * randStdNormal;
    }

    public static void Shuffle<T>(List<T> list, System.Random random)
    {
        int n = list.Count;
        // Lists with zero or one element are left unchanged.
        while (n > 1)
        {
            // A Fisher-Yates shuffle over the shrinking unshuffled prefix.
            int k = random.Next(0, n);
            n--;
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
