/*
 * Checks the map camera and visibility. It covers wheel zoom, the map fade and camera placement,
 * the detection boost, nebula modifiers, discovered icons that stay, ship icon tints by team, and
 * a nexus icon without a line renderer. VisibleIcons counts every MapIcon in the scene that
 * reports IsVisible.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
    private static int VisibleIcons() => ((MapIcon[])Object.FindObjectsOfType(typeof(MapIcon))).Count(i => i.IsVisible);

    [Fact]
    public void WheelZoomsTheMapFadesInAndTheDetectionBoostShowsMore()
    {
        Play.Start("seed=7");
        CameraController cameras = Player.Instance.cameraController;
        // Five wheel steps each scale the elevation by 0.9 from 200: 200 × 0.9^5 ≈ 118.1.
        float zoomed = 200 * Mathf.Pow(0.9f, 5);
        Play.Do("scroll 5", "wait 200");
        Assert.Equal(zoomed, cameras.Elevation, 1);
        Play.Do("M", "wait 120");
        Assert.Equal(1, cameras.mapCanvas.alpha);
        Assert.Equal(GameWorld.PlayerCoordinates.MapCoordinates.z, cameras.mapCamera.transform.position.z, 3);

        int seen = VisibleIcons();
        Play.Do("F5", "F5", "F5", "F5", "wait 60");
        // Four F5 presses must reveal more icons than before.
        Assert.True(VisibleIcons() > seen);
        Play.Do("scroll 1", "wait 300");
        // In map mode one wheel step settles the elevation at 4000 × 0.8 = 3200.
        Assert.Equal(4000 * 0.8f, cameras.Elevation, 1);

        Play.Do("M", "wait 300");
        // Closing the map returns the camera to the elevation zoomed before it opened, and
        // deactivates the map canvas.
        Assert.Equal(zoomed, cameras.Elevation, 1);
        Assert.False(cameras.mapCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void NebulaeHideWhatIsInsideAndDiscoveredPermanentIconsStay()
    {
        Play.Start("seed=7");
        var nebula = Object.FindObjectOfType<Nebula>();
        Assert.Equal(-2, VisibilityManager.GetModifierAt(nebula.Position));
        // Inside a nebula the modifier is -2. One unit past maxRange it is back to 0.
        Assert.Equal(0, VisibilityManager.GetModifierAt(nebula.Position + Vector3.right * (nebula.maxRange + 1)));

        Play.Start("loadCurrentSector");
        Planet tamsin = ((Planet[])Object.FindObjectsOfType(typeof(Planet))).Single(p => p.name == "Tamsin");
        Play.Do("wait 60");
        Assert.True(tamsin.MapIcon.IsVisible);
        Player.PlayerShip.transform.position = new Vector3(2900, 0, 0);
        Play.Do("wait 60");
        // Far from Tamsin the player can no longer see it, yet its map icon stays visible after
        // discovery.
        Assert.False(VisibilityManager.CanPlayerSee(tamsin.Visible));
        Assert.True(tamsin.MapIcon.IsVisible);
    }

    [Fact]
    public void ShipIconsTakeTheirTeamsColourAndANexusIconNeedsNoLine()
    {
        Play.Start("loadCurrentSector");
        Color Tint(string name) => GameWorld.Ships.Single(s => s.name == name).MapIcon.visual.material.GetColor("_TintColor");
        // Only the RGB channels of _TintColor are compared; alpha is ignored.
        Assert.Equal((1f, 0f, 0f), (Tint("Raider").r, Tint("Raider").g, Tint("Raider").b));
        Assert.Equal((0f, 1f, 0f), (Tint("Trader").r, Tint("Trader").g, Tint("Trader").b));

        ((NexusIcon)PersistentFactory.GetPrefab("Warp Nexus").mapIconPrefab).lineRenderer = null;
        // With the prefab's lineRenderer set to null, pressing F6 and F7 and opening the map must
        // log no exception.
        Play.Do("F6", "F7", "M", "wait 30");
        Assert.DoesNotContain("Exception", Play.Log.ToString());
    }
}
