using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HexGrid<T> : MonoBehaviour where T : MonoBehaviour, IHexCell {
    public T cellPrefab;

    // List of neighbor directions
    static HexCoordinates[] neighborDirs = {
        new HexCoordinates(  1, -1,  0 ),
        new HexCoordinates(  1,  0, -1 ),
        new HexCoordinates(  0,  1, -1 ),
        new HexCoordinates( -1,  1,  0 ),
        new HexCoordinates( -1,  0,  1 ),
        new HexCoordinates(  0, -1,  1 )
    };

    public float verticalSpacing = 1;
    public float horizontalSpacing = 1;

    protected Dictionary<HexCoordinates, T> _cellLookup = new Dictionary<HexCoordinates, T>();

    public List<T> AllCells {
        get {
            // Returns a fresh copy, so callers may modify it without affecting the lookup.
            return new List<T>(_cellLookup.Values);
        }
    }

    // Neighbor cache
    private Dictionary<HexCoordinates, List<HexCoordinates>> _neighborCache = new Dictionary<HexCoordinates, List<HexCoordinates>>();

    private void Awake() {
        CreateCells();
    }

    public T GetCell(int x, int y) {
        HexCoordinates coord = new HexCoordinates(x, y);
        if (_cellLookup.ContainsKey(coord)) {
            return _cellLookup[coord];
        }
        return null;
    }

    public T GetCell(HexCoordinates coord) {
        if (_cellLookup.ContainsKey(coord)) {
            return _cellLookup[coord];
        }
        return null;
    }

    // Gets cells adjacent to a cell at coordinates
    // (Simple memoization)
    public List<HexCoordinates> GetNeighbors(HexCoordinates coord) {
        // Coordinates with no cell still get an entry, holding only the neighbours that exist.
        if (_neighborCache.ContainsKey(coord)) {
            return _neighborCache[coord];
        }

        List<HexCoordinates> results = new List<HexCoordinates>();
        for (int i = 0; i < neighborDirs.Length; i++) {
            HexCoordinates neighborCoords = coord + neighborDirs[i];
            if (_cellLookup.ContainsKey(neighborCoords)) {
                results.Add(neighborCoords);
            }
        }
        _neighborCache[coord] = results;

        return results;
    }

    // Creates the cells for the grid
    public virtual void CreateCells() {
        if (cellPrefab == null) {
            Debug.LogWarning("No cell prefab");
            return;
        }

        // Generate a 7x7 grid
        for (int y = -3; y <= 3; ++y) {
            for (int x = -3; x <= 3; ++x) {
                AddCellAt(x, y);
            }
        }

    }

    public Vector3 GetCellPosition(HexCoordinates coord) {
        float posX = coord.axialX * horizontalSpacing;
        float posY = coord.axialY * verticalSpacing;

        // Odd columns sit half a row higher, matching the odd-column offset used in
        // HexCoordinates; % also returns nonzero for negative odd columns.
        if (coord.axialX % 2 != 0) {
            posY += verticalSpacing / 2f;
        }

        return new Vector3(posX, 0, posY);
    }


    // Make sure we're not breaking the grid:
    //    No multiple cells in one spot
    //    (when creating grid from a save, verify data)
    protected virtual T AddCellAt( int x, int y ) {
        HexCoordinates coord = new HexCoordinates(x, y);

        // A duplicate position is refused with a warning and null, so each coordinate holds at
        // most one cell.
        if (_cellLookup.ContainsKey(coord)) {
            Debug.LogWarning("Already a cell at " + x + "," + y);
            return null;
        }

        T tile = Instantiate(cellPrefab);
        // Coordinates must be set before the first frame, because cells read them in Start.
        tile.transform.parent = transform;
        tile.Coordinates = coord;

        // Set its position
        tile.transform.localPosition = GetCellPosition(coord);

        // Add it to our collection
        _cellLookup[coord] = tile;

        return tile;
    }

    public delegate bool HexTest(HexCoordinates coord);

    // Returns whether or not two cells can connect using their connection test function
    public bool IsReachable(HexCoordinates start, HexCoordinates end, HexTest hexPassable) {
        HashSet<HexCoordinates> visited = new HashSet<HexCoordinates>();

        FloodFill(start, visited, hexPassable);
        if (visited.Contains(end)) {
            return true;
        }

        return false;
    }

    // Navigate out from a startpoint via a predicate
    public virtual void FloodFill(HexCoordinates start, HashSet<HexCoordinates> visited, HexTest hexTest = null) {

        Queue<HexCoordinates> toCheck = new Queue<HexCoordinates>();

        // Cells which aren't passable are not visited (i.e. island)
        if (hexTest == null || hexTest(start)) {
            toCheck.Enqueue(start);
            visited.Add(start);
        }

        while (toCheck.Count > 0) {
            HexCoordinates next = toCheck.Dequeue();

            foreach (HexCoordinates neighbor in GetNeighbors(next)) {
                // if neighbor is in closed don't consider

                if (!visited.Contains(neighbor)) {
                    if(hexTest == null || hexTest(neighbor)) {
                        visited.Add(neighbor);
                        toCheck.Enqueue(neighbor);
                    }
                }


            }
        }

    }




}
