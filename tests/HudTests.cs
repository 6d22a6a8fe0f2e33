/*
 * Plays a loaded sector through scripted input and checks the HUD. The tutorial fades once the
 * ship moves, the energy and hull bars follow the ship, and the resource lines follow the fitted
 * modules. F1 hides and shows the HUD, and the crew message takes a second Dismiss. A status bar
 * with no maximum stays empty, and the interaction prompt fades as the ship moves away.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests
{
    [Fact]
    public void HudShowsTheShipAndHidesWithF1()
    {
        Play.Start("loadCurrentSector");
        Ship ship = Player.PlayerShip;
        var stats = Object.FindObjectOfType<ShipStats>();
        Assert.Equal(1, UIManager.Instance.tutorialScreen.alpha);
        Play.Do("wait 30", "W", "wait 90");
        Assert.Equal(0, UIManager.Instance.tutorialScreen.alpha);
        // The energy bar shows energy divided by max energy. The hull bar shows hullIntegrity
        // unchanged, so hullIntegrity is already a fraction between 0 and 1.
        Assert.Equal(ship.Reactor.Energy / ship.Reactor.MaxEnergy, stats.energyBar.fill.fillAmount, 3);
        Assert.Equal(ship.hullIntegrity, stats.hullBar.fill.fillAmount, 3);
        Assert.Contains("Crew: \"8\"", Play.Screen("Resources"));
        Assert.Contains("Missiles: \"4\"", Play.Screen("Resources"));

        Play.Do("F1", "wait 60");
        Assert.DoesNotContain("HUD", Play.Screen("HUD"));
        Assert.Equal(0, UIManager.Instance.edgedar.Fader.Alpha, 3);
        Play.Do("F1");
        Assert.Contains("Crew: \"8\"", Play.Screen("HUD"));

        ShipModule rack = ship.GetModuleAt(new HexCoordinates(1, 0));
        // The module at (1,0) must be taken off the ship and handed back to the Shipbuilder pool
        // before the Missiles line disappears. Building a Missile Rack there again and calling
        // RefreshBuild brings back the count of 4.
        ship.RemoveModule(rack);
        Shipbuilder.ReturnModuleInstance(rack);
        Play.Do("wait 1");
        Assert.DoesNotContain("Missiles", Play.Screen("Resources"));
        Shipbuilder.BuildModule(ship, "Missile Rack", new HexCoordinates(1, 0));
        ship.RefreshBuild();
        Play.Do("wait 1");
        Assert.Contains("Missiles: \"4\"", Play.Screen("Resources"));
    }

    [Fact]
    public void CrewMessageStaysUntilDismissedAfterHalfASecond()
    {
        Play.Start("loadCurrentSector");
        Play.Do("E", "wait 185", "click Dismiss", "wait 30");
        // After the first Dismiss the group is still at half alpha; only the second Dismiss brings
        // it to zero.
        Assert.Contains("Crew Message: group alpha=0.5", Play.Screen("Crew Message"));
        Play.Do("click Dismiss", "wait 30");
        Assert.Contains("Crew Message: group alpha=0.0", Play.Screen("Crew Message"));
    }

    [Fact]
    public void StatusBarIsEmptyForAZeroMaximum()
    {
        Play.Begin(1);
        var bar = new GameObject("Bar").AddComponent<StatusBar>();
        bar.fill = new GameObject("Fill").AddComponent<Image>();
        bar.value = 5;
        Host.Step();
        // With only a value of 5 set and no maximum, the fill is 0 rather than the result of a
        // division by zero.
        Assert.Equal(0, bar.fill.fillAmount);
    }

    [Fact]
    public void InteractionPromptFadesInAndOut()
    {
        Play.Start("loadCurrentSector");
        Play.Do("wait 60");
        Assert.Contains("Interaction Prompt: group alpha=1.00", Play.Screen("Interaction Prompt"));
        // Moving the ship 500 units away halves the prompt's alpha within 30 waits.
        Player.PlayerShip.transform.position = new Vector3(0, 0, -500);
        Play.Do("wait 30");
        Assert.Contains("Interaction Prompt: group alpha=0.50", Play.Screen("Interaction Prompt"));
    }
}
