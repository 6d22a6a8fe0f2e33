/*
 * Checks a hex grid example scene and the HexCoordinates type. It covers the coordinate labels,
 * hover and click tinting driven by scripted mouse input, conversion between axial and cubic
 * coordinates, arithmetic, distance, flood fill and reachability. Grid starts a seeded run and
 * finds the grid, MouseOver turns a cell's world position into a pixel for a scripted mouse move,
 * and Tinted reads back which cells ended up in the hover colour. Tests on seed 3 rely on the same
 * layout: cell (-1,0) lies on an island that reaches past x=0, and (-5,-5) has no neighbours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HexGridTests
{
    private static ExampleGrid Grid(int seed)
    {
        Play.Begin(seed);
        Program.Start("hexgrid", "seed=" + seed);
        return UnityEngine.Object.FindObjectOfType<ExampleGrid>();
    }

    /// <summary>
    /// A cell counts only if its colour equals hoverColor exactly, and the result is a set, so
    /// comparisons ignore order.
    /// </summary>
    private static HashSet<HexCoordinates> Tinted(ExampleGrid grid) =>
        grid.AllCells.Where(c => c.Color == grid.hoverColor).Select(c => c.Coordinates).ToHashSet();

    private static void MouseOver(ExampleCell cell)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(cell.transform.position);
        // The casts drop the fractional part of the screen point, so the scripted pointer can land
        // up to a pixel off the cell's centre.
        Play.Do("mouse " + (int)p.x + " " + (int)p.y);
    }

    [Fact]
    public void HexGridShowsCoordinatesAndTintsNeighboursAndIslands()
    {
        ExampleGrid grid = Grid(3);
        ExampleCell cell = grid.GetCell(-1, 0), lone = grid.GetCell(-5, -5);
        // The cell count depends on the seed, so only a range is checked.
        Assert.InRange(grid.AllCells.Count, 65, 95);
        foreach (ExampleCell c in grid.AllCells)
        {
            HexCoordinates h = c.Coordinates;
            // The label has axial "x,y" on the first line and cubic "x,y,z" on the second.
            Assert.Equal($"{h.axialX},{h.axialY}\n{h.cubicX},{h.cubicY},{h.cubicZ}", c.coordinateText.text);
        }
        MouseOver(cell);
        Assert.Equivalent(grid.GetNeighbors(cell.Coordinates), Tinted(grid));
        MouseOver(lone);
        // Hovering a cell with no neighbours also clears the tint left by the previous hover.
        Assert.Empty(Tinted(grid));
        MouseOver(cell);
        Play.Do("click");
        var island = new HashSet<HexCoordinates>();
        grid.FloodFill(cell.Coordinates, island);
        Assert.Equivalent(island, Tinted(grid));
        // After a wait the tint does not vanish: at least the hovered cell's neighbours are still
        // tinted.
        Play.Do("wait 1");
        Assert.Subset(grid.GetNeighbors(cell.Coordinates).ToHashSet(), Tinted(grid));
    }

    [Fact]
    public void AxialAndCubicConvertBothWaysAndSumToZero()
    {
        for (int x = -6; x <= 6; x++)
        {
            for (int y = -6; y <= 6; y++)
            {
                var c = new HexCoordinates(x, y);
                // For every axial pair from -6 to 6, the cubic parts sum to zero and convert back
                // to the same pair. Adding and then subtracting an offset gives a value equal to
                // the start under ==.
                Assert.Equal(0, c.cubicX + c.cubicY + c.cubicZ);
                var back = new HexCoordinates(c.cubicX, c.cubicY, c.cubicZ);
                Assert.Equal((x, y), (back.axialX, back.axialY));
                Assert.True(c + new HexCoordinates(2, -3) - new HexCoordinates(2, -3) == c);
            }
        }
        // A cubic triple whose sum is not zero (1+1+1=3) is rejected. Assert.Throws requires the
        // exact type Exception, not a subclass.
        Assert.Throws<Exception>(() => new HexCoordinates(1, 1, 1));
    }

    [Fact]
    public void NeighboursAreTheAdjacentHexesAtDistanceOne()
    {
        ExampleGrid grid = Grid(1);
        foreach (ExampleCell cell in grid.AllCells)
        {
            // Neighbours must be exactly the cells whose world centres are under 1.2 units apart,
            // and each must be one hex step away.
            var near = grid.AllCells.Where(c => c != cell && Vector3.Distance(c.transform.position, cell.transform.position) < 1.2f);
            Assert.Equivalent(near.Select(c => c.Coordinates), grid.GetNeighbors(cell.Coordinates));
            Assert.All(grid.GetNeighbors(cell.Coordinates), n => Assert.Equal(1, cell.Coordinates.Distance(n)));
        }
    }

    [Fact]
    public void DistanceCountsHexSteps()
    {
        var origin = HexCoordinates.Origin;
        Assert.Equal(0, origin.Distance(origin));
        Assert.Equal(4, origin.Distance(new HexCoordinates(4, 0)));
        Assert.Equal(3, origin.Distance(new HexCoordinates(0, -3)));
        // Distance is symmetric and is not the sum of the axial differences: (4,3) is 5 steps from
        // the origin, not 7.
        Assert.Equal(5, origin.Distance(new HexCoordinates(4, 3)));
        Assert.Equal(5, new HexCoordinates(4, 3).Distance(origin));
        Assert.Equal(6, new HexCoordinates(-3, -2).Distance(new HexCoordinates(3, 1)));
    }

    [Fact]
    public void FloodFillCoversTheIslandAndDecidesReachability()
    {
        ExampleGrid grid = Grid(3);
        HexCoordinates start = new HexCoordinates(-1, 0), lone = new HexCoordinates(-5, -5);
        var island = new HashSet<HexCoordinates>();
        grid.FloodFill(start, island);
        Assert.Contains(start, island);
        // The island is closed: a cell belongs to it exactly when it is the start or touches a
        // cell already in it.
        Assert.All(grid.AllCells.Select(c => c.Coordinates), c => Assert.Equal(island.Contains(c), grid.GetNeighbors(c).Any(island.Contains) || c == start));
        Assert.DoesNotContain(lone, island);
        var alone = new HashSet<HexCoordinates>();
        grid.FloodFill(lone, alone);
        Assert.Equal(new[] { lone }, alone);
        // IsReachable only crosses cells the predicate accepts. Limiting it to axialX < 0 cuts the
        // path to a cell with axialX > 0, and the lone cell is unreachable even with every cell
        // allowed.
        HexCoordinates east = island.First(c => c.axialX > 0);
        Assert.True(grid.IsReachable(start, east, c => true));
        Assert.False(grid.IsReachable(start, east, c => c.axialX < 0));
        Assert.False(grid.IsReachable(start, lone, c => true));
    }
}
