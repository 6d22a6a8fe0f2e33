using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One hex module of a ship, with the stats it gives. Module prefabs are named as their modules.
/// </summary>
public class ShipModule : MonoBehaviour, IHexCell {
    public string moduleName;
    public List<ModuleStat> stats = new List<ModuleStat>();

    [SerializeField] private HexCoordinates coordinates;
    [SerializeField] private float rotation;

    public HexCoordinates Coordinates {
        get { return coordinates; }
        set { coordinates = value; }
    }

    /// <summary>
    /// Degrees about the ship's up axis, kept within 0 to 360.
    /// </summary>
    public float Rotation {
        get { return rotation; }
        set {
            rotation = Mathf.Repeat(value, 360);
            transform.localRotation = Quaternion.Euler(0, rotation, 0);
        }
    }

    public Health Health {
        get { return GetComponent<Health>(); }
    }
}
