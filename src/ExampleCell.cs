/*
 * Hex cell for the example grid that labels itself with its axial and cubic coordinates and
 * recolors cells on mouse events. Hovering tints its neighbors, pressing tints every cell
 * reachable by flood fill, and leaving or releasing restores normalColor. Coordinates must be set
 * before Start runs, or the label is wrong.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ExampleCell : MonoBehaviour, IHexCell {

    public Text coordinateText;

    public HexCoordinates Coordinates { get; set; }

    public Color Color {
        // Accessing .material gives this renderer its own material instance, so the tint changes
        // only this cell.
        get { return _renderer.material.GetColor("_TintColor"); }
        set { _renderer.material.SetColor("_TintColor", value); }
    }

    Renderer _renderer;
    ExampleGrid _grid;

    public ExampleGrid ExampleGrid {
        get {
            if(_grid == null) {
                _grid = GetComponentInParent<ExampleGrid>();
            }
            return _grid;
        }
    }

    void Start() {
        _renderer = GetComponentInChildren<Renderer>();

        coordinateText.text = Coordinates.axialX + "," + Coordinates.axialY + "\n" + Coordinates.cubicX + "," + Coordinates.cubicY + "," + Coordinates.cubicZ;
    }

    void OnMouseEnter() {
        Debug.Log(Coordinates);

        List<HexCoordinates> neighbors = ExampleGrid.GetNeighbors(Coordinates);
        foreach(HexCoordinates coord in neighbors) {
            // This uses _grid directly, which the ExampleGrid property call above has already
            // filled.
            ExampleCell cell = _grid.GetCell(coord);
            cell.Color = ExampleGrid.hoverColor;
        }
    }

    void OnMouseExit() {
        List<HexCoordinates> neighbors = ExampleGrid.GetNeighbors(Coordinates);
        foreach (HexCoordinates coord in neighbors) {
            ExampleCell cell = _grid.GetCell(coord);
            cell.Color = ExampleGrid.normalColor;
        }
    }

    void OnMouseDown() {
        HashSet<HexCoordinates> visited = new HashSet<HexCoordinates>();
        // No test is passed, so the flood fill collects every cell connected to this one.
        ExampleGrid.FloodFill(this.Coordinates, visited);
        foreach (HexCoordinates coord in visited) {
            ExampleCell cell = _grid.GetCell(coord);
            cell.Color = ExampleGrid.hoverColor;
        }
    }

    void OnMouseUp() {
        HashSet<HexCoordinates> visited = new HashSet<HexCoordinates>();
        ExampleGrid.FloodFill(this.Coordinates, visited);
        foreach (HexCoordinates coord in visited) {
            ExampleCell cell = _grid.GetCell(coord);
            cell.Color = ExampleGrid.normalColor;
        }
    }
}
