using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The universe being played: its seed, its generator, where the player is and the live ships.
/// </summary>
public class GameWorld : Manager<GameWorld> {
    public int seed;

    private static List<Ship> ships = new List<Ship>();

    public static SuperCoordinates PlayerCoordinates { get; set; }

    public static IList<Ship> Ships {
        get { return ships; }
    }

    public static UniverseGenerator UniverseGenerator {
        get { return Instance.GetComponent<UniverseGenerator>(); }
    }
}
