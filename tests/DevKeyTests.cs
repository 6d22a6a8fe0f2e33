/*
 * Runs one play session through the developer keys in order, each step starting from the state the
 * last one left. C pushes the player ship, Escape pauses, the keypad keys change the time scale
 * and switch ships, F6 and F7 save and reload, and F9 destroys the ship until a new one takes
 * over.
 */
using UnityEngine;
using Xunit;

public class DevKeyTests
{
    [Fact]
    public void DeveloperKeysPushPauseScaleTimeSwitchShipsSaveLoadAndKill()
    {
        Play.Start("loadCurrentSector");
        Ship scout = Player.PlayerShip;
        Play.Do("hold C 30");
        // Holding C for 30 frames at a push of 10 each gives at most 300.
        Assert.InRange(scout.Rigid.velocity.magnitude, 250, 300);
        string shown = System.Text.RegularExpressions.Regex.Match(Play.Screen("Speed"), @"Player Speed: ([\d.]+)").Groups[1].Value;
        // The readout is written before the frame's push of 10.
        Assert.Equal(scout.Rigid.velocity.magnitude, float.Parse(shown), tolerance: 10f);

        Play.Do("Escape");
        Vector3 paused = scout.Position;
        Play.Do("wait 60");
        Assert.Equal(paused, scout.Position);
        Play.Do("Escape", "KeypadMinus", "KeypadMinus", "KeypadPlus");
        // The asserted values fit steps of a quarter from 1: two presses down reach 0.5, one up
        // gives 0.75, and the next gives 1.
        Assert.Equal(0.75f, GameManager.unpausedTimeScale, 2);
        Play.Do("KeypadPlus");
        Assert.Equal(1f, GameManager.unpausedTimeScale);

        Play.Do("KeypadEnter", "wait 1");
        Assert.NotEqual(scout, Player.PlayerShip);
        Assert.Equal(Player.PlayerPosition.x, Camera.main.transform.position.x, 1);
        Play.Do("KeypadEnter", "KeypadEnter");
        Assert.Equal(scout, Player.PlayerShip);

        Play.Do("F6");
        Assert.Contains("\"persistentId\":\"THE PLAYER\"", Play.Log.ToString());
        Vector3 saved = scout.Position;
        Play.Do("hold W 60", "F7", "wait 1");
        Assert.Equal(saved, Player.PlayerPosition);

        Ship dying = Player.PlayerShip;
        Play.Do("F9", "wait 10");
        Assert.False(dying.IsAlive);
        Assert.Equal(0.75f, dying.hullIntegrity);
        Play.Do("wait 120");
        Assert.True(Player.PlayerShip.IsAlive);
        Assert.NotEqual(dying, Player.PlayerShip);
        Assert.Equal(1, UIManager.Instance.tutorialScreen.alpha);
    }
}
