using System.Linq;
using UnityEngine;
using Xunit;

public class NewGameTests
{
    [Fact]
    public void SeedGeneratesAndLoadsTheUniverse()
    {
        Play.Game("seed=7");
        Play.Do("wait 60");
        Assert.Contains("Total # sectors: 19", Play.Log.ToString());
        Assert.NotNull(Player.PlayerShip);
    }
}
