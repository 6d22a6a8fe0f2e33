/*
 * Flies the player ship in a world built from seed 7: thrust, coasting, turning, and a hop whose
 * length the jump text shows. It then warps through a nexus to its destination sector, which the
 * quick save records. A second test checks that a spinning ship keeps its engines off.
 */
using UnityEngine;
using Xunit;

public class FlightTests
{
    [Fact]
    public void ShipThrustsTurnsHopsAndWarpsToTheConnectedSector()
    {
        Play.Start("seed=7");
        Ship ship = Player.PlayerShip;
        Play.Do("hold W 30", "hold W 90");
        // Holding W for 30 and then 90 more leaves the speed at 80, and the next 30 without thrust
        // bring it down to between 50 and 70.
        Assert.Equal(80, ship.Rigid.velocity.magnitude, 1);
        Play.Do("wait 30");
        Assert.InRange(ship.Rigid.velocity.magnitude, 50, 70);
        Play.Do("hold A 30", "wait 90");
        Assert.InRange(ship.transform.eulerAngles.y, 310, 320);

        Vector3 start = ship.Position;
        Play.Do("hold Space 60");
        Assert.Contains("\"Jump Distance:\\n300\"", Play.Screen("Jump Text"));
        Assert.Contains("Hop Line: line", Play.Screen("Hop Line"));
        Play.Do("wait 1");
        Assert.Equal(300, Vector3.Distance(start, ship.Position), 1);

        var nexus = Object.FindObjectOfType<WarpNexus>();
        SuperCoordinates destination = nexus.destination;
        ship.transform.position = nexus.Position;
        Play.Do("wait 2");
        Assert.Equal(destination.uX, GameWorld.PlayerCoordinates.uX);
        Assert.Equal(destination.uZ, GameWorld.PlayerCoordinates.uZ);
        Assert.Equal(destination.localX, Player.PlayerPosition.x, 1);
        Assert.Contains(GameManager.QuickSave().sectors[0].persistents, p => p is WarpNexusData saved && saved.showLine);
    }

    [Fact]
    public void SpinningObjectsKeepTheirEnginesOff()
    {
        Play.Start("seed=7");
        Ship ship = Player.PlayerShip;
        Rotate rotate = ship.gameObject.AddComponent<Rotate>();
        (rotate.axis, rotate.period) = (Vector3.right, 1);
        Vector3 up = ship.transform.up;
        Play.Do("hold W 30");
        Assert.False(ship.Engines.enabled);
        // With the engines off, holding W leaves the ship without velocity; only the spin moves
        // it.
        Assert.Equal(0, ship.Rigid.velocity.magnitude);
        // Half a turn about its own right turns the ship upside down, through a pitch of 90
        Assert.True(Vector3.Distance(-up, ship.transform.up) < 0.2f);
    }
}
