/*
 * Drives the station screen with scripted keys and clicks at fixed screen positions. Entering sets
 * the STATION context, activates the shipbuilder grid, shrinks the ship to scale 1 and freezes its
 * rigidbody. Building and deleting modules change the reactor's max energy, and the bracket keys
 * rotate a module. Leaving restores the context, position, scale 4 and physics. Other tests cover
 * deleting around a load, leaving without a ship, orphans without a core and the delay when
 * switching areas.
 */
using UnityEngine;
using Xunit;

public class StationTests
{
    [Fact]
    public void StationBuildsAndRemovesModulesAndPutsTheShipBack()
    {
        Play.Start("seed=7");
        Ship ship = Player.PlayerShip;
        Vector3 place = ship.Position;
        float energy = ship.Reactor.MaxEnergy;
        Play.Do("F10", "wait 60");
        Assert.Equal(GameManager.GameContext.STATION, GameManager.Context);
        Assert.True(Shipbuilder.IsGridActive);
        Assert.Equal(1, ship.Scale);
        Assert.Equal(RigidbodyConstraints.FreezeAll, ship.Rigid.constraints);
        Assert.Contains("\"Command\"", Play.Screen("Area Title"));

        // The second click selects the built Reactor; a second Delete of it must not pool it twice.
        Play.Do("click Shipyard", "wait 60", "click Reactor", "mouse 660 671", "click", "click", "Delete", "Delete",
            "click", "mouse 594 572", "click", "wait 5");
        Assert.Contains("\"Shipyard\"", Play.Screen("Area Title"));
        // Two Reactors end up fitted, and max energy rises by 300, 150 for each.
        Assert.Equal("Reactor", ship.GetModuleAt(new HexCoordinates(0, 2)).moduleName);
        Assert.Equal("Reactor", ship.GetModuleAt(new HexCoordinates(-1, 0)).moduleName);
        Assert.Equal(energy + 300, ship.Reactor.MaxEnergy);

        Play.Do("mouse 660 605", "click", "Delete", "wait 5");
        Assert.Null(ship.GetModuleAt(new HexCoordinates(0, 1)));
        Assert.Null(ship.GetModuleAt(new HexCoordinates(0, 2)));
        // Deleting the clicked module leaves both (0,1) and (0,2) empty, and max energy drops by
        // one reactor's 150.
        Assert.Equal(energy + 150, ship.Reactor.MaxEnergy);

        Play.Do("mouse 725 572", "click", "RightBracket", "LeftBracket", "LeftBracket");
        // From a starting rotation of 0, the result fits 60-degree steps: RightBracket adds 60,
        // LeftBracket takes 60, and −60 wraps to 300.
        Assert.Equal(300, ship.GetModuleAt(new HexCoordinates(1, 0)).Rotation);

        Play.Do("click Leave Station", "wait 60");
        Assert.Equal(GameManager.GameContext.IN_GAME, GameManager.Context);
        // Leaving puts the ship back where it was before docking, at scale 4 and no longer frozen.
        Assert.Equal(place, ship.Position);
        Assert.Equal(4, ship.Scale);
        Assert.NotEqual(RigidbodyConstraints.FreezeAll, ship.Rigid.constraints);
    }

    [Fact]
    public void ADeletedModuleStaysUnselectedWhileTheShipIsLoaded()
    {
        Play.Start("seed=7");
        // Loading with F7 after a module was deleted, then pressing Delete again, must log no
        // exception.
        Play.Do("F6", "F10", "wait 60", "click Shipyard", "wait 60", "mouse 660 605", "click", "Delete", "F7", "wait 5",
            "Delete", "wait 5");
        Assert.DoesNotContain("Exception", Play.Log.ToString());
    }

    [Fact]
    public void WithoutAShipTheStationStillCloses()
    {
        Play.Start("seed=7");
        Player.PlayerShip = null;
        Play.Do("F10", "wait 60", "click Leave Station", "wait 60");
        Assert.Equal(GameManager.GameContext.IN_GAME, GameManager.Context);
        Assert.DoesNotContain("Exception", Play.Log.ToString());
    }

    [Fact]
    public void WithoutACoreEveryModuleIsAnOrphan()
    {
        Play.Start("seed=7");
        Play.Do("F10", "wait 60");
        Ship ship = Player.PlayerShip;
        ship.RemoveModule(ship.GetModuleAt(HexCoordinates.Origin));
        // Once the module at the origin is removed, none of the remaining three modules counts as
        // connected.
        Assert.Equal(3, Shipbuilder.FindOrphans(ship).Count);
    }

    [Fact]
    public void SwitchingAreasClosesTheOpenOneAndOpensTheNextAfterADelay()
    {
        Play.Start("seed=7");
        Play.Do("F10", "wait 60");
        StationUI station = UIManager.Instance.stationScreen;
        // The open area's nav button is not interactable.
        Assert.False(station.command.navButton.interactable);

        station.OpenResearch();
        // The Command button comes back at once, but the Research button only stays interactable
        // until Research opens after the delay.
        Assert.True(station.command.navButton.interactable);
        Play.Do("wait 12");
        Assert.True(station.research.navButton.interactable);
        Play.Do("wait 20");
        Assert.False(station.research.navButton.interactable);
        Assert.Contains("\"Research\"", Play.Screen("Area Title"));
    }
}
