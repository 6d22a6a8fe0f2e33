using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds ships from module prefabs at the station, through the module pools.
/// </summary>
public class Shipbuilder : Manager<Shipbuilder> {
    public PrefabFactory moduleFactory;
    public ShipGrid shipGrid;
    public Light shipLight;

    /// <summary>
    /// Shows the build grid.
    /// </summary>
    public static bool IsGridActive {
        get { return Instance.shipGrid.gameObject.activeSelf; }
        set { Instance.shipGrid.gameObject.SetActive(value); }
    }

    public static PrefabFactory Factory {
        get { return Instance.moduleFactory; }
    }

    /// <summary>
    /// Puts a module from the pool on the ship at these coordinates. The caller refreshes the ship.
    /// </summary>
    public static ShipModule BuildModule(Ship ship, string prefabName, HexCoordinates coordinates) {
        ShipModule module = Factory.GetInstance(prefabName).GetComponent<ShipModule>();
        module.transform.SetParent(ship.transform, false);
        module.transform.localPosition = Instance.shipGrid.GetCellPosition(coordinates);
        module.Coordinates = coordinates;
        module.Rotation = 0;
        return module;
    }

    public static void ReturnModuleInstance(ShipModule module) {
        module.GetComponent<PooledObject>().ReturnToPool();
    }

    /// <summary>
    /// The ship's modules that no chain of neighbouring modules joins to the core.
    /// </summary>
    public static ICollection<ShipModule> FindOrphans(Ship ship) {
        var joined = new HashSet<HexCoordinates>();
        Instance.shipGrid.FloodFill(HexCoordinates.Origin, joined, coordinates => ship.GetModuleAt(coordinates) != null);

        var orphans = new List<ShipModule>();
        foreach (ShipModule module in ship.Modules) {
            if (!joined.Contains(module.Coordinates)) {
                orphans.Add(module);
            }
        }
        return orphans;
    }
}
