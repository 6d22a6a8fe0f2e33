/*
 * Grid variant that covers axial coordinates -5 to 5 on both axes and keeps each cell with a 66%
 * chance, which leaves gaps in the layout.
 */
using UnityEngine;

public class ExampleGrid : HexGrid<ExampleCell> {

    public Color hoverColor;
    public Color normalColor = Color.white;




    public override void CreateCells() {
        if (cellPrefab == null) {
            Debug.LogWarning("No cell prefab");
            return;
        }

        for (int y = -5; y <= 5; y++) {
            for (int x = -5; x <= 5; x++) {
                if (Random.Range(0f, 1f) < 0.66f) {
                    AddCellAt(x, y);
                }
            }
        }
    }

}
