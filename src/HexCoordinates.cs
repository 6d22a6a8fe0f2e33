using System;
using UnityEngine;

[System.Serializable]
public struct HexCoordinates {

    // Store cubic coordinates
    [SerializeField] int cx;
    [SerializeField] int cy;
    [SerializeField] int cz;

    // Store "pointy" coordinates
    /// X / Y coordinates (col / row)
    [SerializeField] int col;
    [SerializeField] int row;

    private static HexCoordinates _origin = new HexCoordinates(0, 0);
    public static HexCoordinates Origin { get { return _origin; }  }


    /// Construct hex coordinates where:
    /// x = Axial X coord
    /// y = Axial Y coordinate
    public HexCoordinates(int x, int y) {
        col = x;
        row = y;

        // X to cube's X is trivial
        cx = col;
        // Z: subtract odd columns every two columns
        cz = row - (col - (col & 1)) / 2 ;
        // Y: X / Y are our inputs, our output should make them sum to zero
        cy = -cx - cz;
}

    public HexCoordinates(int x, int y, int z) {
        // The cubic invariant x + y + z == 0 is enforced here, so every + or - result must also
        // sum to zero or it throws.
        if (x + y + z != 0) {
            throw new Exception("Cubic hex coordinates must sum to 0");
        }

        cx = x;
        cy = y;
        cz = z;
        
        col = x;
        // Inverse of the axial constructor; the y component is not used because it follows from x
        // and z.
        row = z + (cx - (cx & 1)) / 2;
    }

    // Accessors for Axial
    public int axialX { get { return col; } }
    public int axialY { get { return row; } }

    // Accessors for Cubic
    public int cubicX { get { return cx; } }
    public int cubicY { get { return cy; } }
    public int cubicZ { get { return cz; } }

    // Math!
    public static HexCoordinates operator +(HexCoordinates c1, HexCoordinates c2) {
        return new HexCoordinates(c1.cx + c2.cx, c1.cy + c2.cy, c1.cz + c2.cz);
    }
    public static HexCoordinates operator -(HexCoordinates c1, HexCoordinates c2) {
        return new HexCoordinates(c1.cx - c2.cx, c1.cy - c2.cy, c1.cz - c2.cz);
    }
    /// <summary>
    /// Equality compares only col and row, which determine the cubic values.
    /// </summary>
    public static bool operator ==(HexCoordinates c1, HexCoordinates c2) {
        return c1.col == c2.col && c1.row == c2.row;
    }
    public static bool operator !=(HexCoordinates c1, HexCoordinates c2) {
        return !(c1 == c2);
    }

    // Returns cube distance (total Manhattan distance divided by two)
    public int Distance(HexCoordinates coord) {
        // Each hex step changes two cubic axes by one, so halving the summed differences gives the
        // step count.
        return (Math.Abs(cx - coord.cx) + Math.Abs(cy - coord.cy) + Math.Abs(cz - coord.cz)) / 2;
    }

    // printing
    public override string ToString() {
        return "Hex " + "(" + axialX + "," + axialY + ")";
    }
    // hashcode & equals necessary for dictionary storage
    public override int GetHashCode() {
        // Pairing function:
        return 10000 * row + col;
    }

    public override bool Equals(object obj) {
        return (obj is HexCoordinates) && ((this) == (HexCoordinates)obj);
    }

}
