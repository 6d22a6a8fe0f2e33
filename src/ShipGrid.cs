/// <summary>
/// The station's build grid, a cell for each place a module can go.
/// </summary>
public class ShipGrid : HexGrid<ShipGridCell> {
}
