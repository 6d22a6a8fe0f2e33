/*
 * Checks where sounds play. UI sounds go to the UI audio source, warp sounds play at the nexus and
 * at the player, and the microphone stays 50 units above the player. Game sounds can be switched
 * off and are limited by a pool of sources, and a GameSound ignores a second Play while one is
 * still playing.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SoundTests
{
    [Fact]
    public void UiSoundsPlayOnTheUiSourceAndWarpSoundsWhereTheShipIs()
    {
        Play.Start("seed=7");
        Play.Do("F10", "wait 2");
        Assert.Contains("UI Audio: audio open_station", Play.Screen("UI Audio"));
        Play.Do("wait 60", "mouse 360 980");
        Assert.Contains("button_hover", Play.Screen("UI Audio"));
        SoundManager.PlayUI(UISound.ANOMALY_DETECTED);
        // A UI sound with no clip shows "missing" on the UI source.
        Assert.Contains("missing", Play.Screen("UI Audio"));
        Play.Do("click Leave Station", "wait 60");

        Vector3 from = Object.FindObjectOfType<WarpNexus>().Position;
        Player.PlayerShip.transform.position = from;
        Play.Do("wait 2");
        var sources = (AudioSource[])Object.FindObjectsOfType(typeof(AudioSource));
        // Moving the ship onto the nexus plays a warp_out clip at the nexus and warp_in at the
        // player's new position.
        Assert.Contains(sources, s => s.isPlaying && s.clip.name.StartsWith("warp_out") && s.transform.position == from);
        Assert.Contains(sources, s => s.isPlaying && s.clip.name == "warp_in" && s.transform.position == Player.PlayerPosition);
        Assert.Equal(Player.PlayerPosition + Vector3.up * 50, SoundManager.Instance.microphone.transform.position);
    }

    [Fact]
    public void GameSoundsNeedAFreeSourceAndCanBeSwitchedOff()
    {
        Play.Start("seed=7");
        SoundManager.Instance.gameSoundsEnabled = false;
        SoundManager.PlaySound(SoundManager.GameSound.WARP_IN, Vector3.zero);
        // With game sounds disabled, a request plays nothing.
        Assert.DoesNotContain("warp_in", Play.Screen("Sound Manager"));

        SoundManager.Instance.gameSoundsEnabled = true;
        for (int i = 0; i < 11; i++) SoundManager.PlaySound(SoundManager.GameSound.WARP_IN, Vector3.zero);
        // Eleven requests find only ten free sources: ten play and the eleventh is logged.
        Assert.Equal(10, Regex.Matches(Play.Screen("Sound Manager"), "audio warp_in").Count);
        Assert.Contains("Out of audio sources", Play.Log.ToString());
    }

    [Fact]
    public void GameSoundSkipsACallWhileOnePlays()
    {
        Play.Begin(1);
        Host.BeginLoad();
        var sound = new GameObject("Engine Hum").AddComponent<GameSound>();
        // The one clip is 44100 samples at 44100 Hz, one second long, so it is still playing when
        // Play is called again.
        sound.variants = new System.Collections.Generic.List<AudioClip> { AudioClip.Create("hum", 44100, 1, 44100, false) };
        Host.EndLoad();
        sound.Play();
        sound.Play();
        // Only one line for the clip appears, so the second call was skipped.
        Assert.Contains("Engine Hum: audio hum\n", Play.Screen("Engine Hum"));
    }
}
