/*
 * Checks the edge radar marker for the ship named Raider. It is hidden at first and shows the
 * whole-number distance once the player turns away. It locks on as the player closes in, after
 * which the reticule shrinks and grows more opaque. A second test sets Raider at fixed points to
 * check the marker's text line and when it stays hidden.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class EdgedarTests
{
    private static Ship Raider => GameWorld.Ships.Single(s => s.name == "Raider");

    [Fact]
    public void MarkersShowTargetsOffScreenAndTheMissileLockClosesIn()
    {
        Play.Start("loadCurrentSector");
        Edgedar edgedar = UIManager.Instance.edgedar;
        var marker = (EdgedarIconShip)Raider.EdgedarTarget.Icon;
        Assert.False(marker.Visible);
        Assert.Null(edgedar.MissileLock);

        Play.Do("hold A 40", "hold W 120", "wait 60");
        Assert.True(marker.Visible);
        Assert.Equal(((int)Vector3.Distance(Raider.Position, Player.PlayerPosition)).ToString(), marker.topText.text);

        Play.Do("hold D 108", "hold W 150");
        // Polls one frame at a time for at most 120 frames, stopping at the first frame with a
        // lock.
        for (int i = 0; i < 120 && edgedar.MissileLock == null; i++) Play.Do("wait 1");
        Assert.Equal(Raider, edgedar.MissileLock);
        Assert.InRange(Vector3.Distance(Raider.Position, Player.PlayerPosition), 150, 160);
        Assert.Single(Regex.Matches(Play.Screen("UI Audio"), "missile_lock"));
        var reticule = edgedar.GetComponentInChildren<LockReticule>().GetComponent<RectTransform>();
        float size = reticule.sizeDelta.x;
        float ring = marker.lockReticule.color.a;
        Play.Do("wait 60");
        // After 60 frames the reticule should have settled within a pixel of this size, which is
        // smaller than its size at the moment of locking.
        float target = (edgedar.GetReticuleSize(Raider.Position, Raider.Radius) + 2) * 2.5f;
        Assert.InRange(reticule.sizeDelta.x, target - 1, target + 1);
        Assert.True(target < size);
        Assert.True(marker.lockReticule.color.a > ring);
    }

    [Fact]
    public void MarkerSidesNearScreenAndRange()
    {
        Play.Start("loadCurrentSector");
        EdgedarIcon marker = Raider.EdgedarTarget.Icon;

        Raider.transform.position = new Vector3(0, 0, 400);
        Play.Do("wait 1");
        Assert.True(marker.Visible);
        Assert.True(marker.bottomText.gameObject.activeSelf);
        Assert.False(marker.topText.gameObject.activeSelf);

        Raider.transform.position = new Vector3(400, 0, 0);
        Play.Do("wait 1");
        Assert.True(marker.topText.gameObject.activeSelf);

        // At 208 along x Raider counts as both off screen and near the screen, and the marker
        // stays hidden; at 1600 it is off screen and hidden as well.
        Raider.transform.position = new Vector3(208, 0, 0);
        Play.Do("wait 1");
        Assert.True(marker.offscreen && marker.nearscreen);
        Assert.False(marker.Visible);

        Raider.transform.position = new Vector3(1600, 0, 0);
        Play.Do("wait 1");
        Assert.True(marker.offscreen);
        Assert.False(marker.Visible);
    }
}
