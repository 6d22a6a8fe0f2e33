/*
 * One hex cell of the ship grid, with its coordinates and outline and glow faders.
 */
using UnityEngine;

public class ShipGridCell : MonoBehaviour, IHexCell {
    public ColorFader outline;
    public ColorFader glow;

    public HexCoordinates Coordinates { get; set; }
}
