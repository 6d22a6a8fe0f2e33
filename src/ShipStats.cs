/*
 * Copies the player ship's reactor energy and hull integrity onto two status bars each frame,
 * leaving them unchanged while there is no player ship.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShipStats : MonoBehaviour
{
    public StatusBar energyBar;
    public StatusBar hullBar;

	void Update ()
    {
        if (Player.PlayerShip != null)
        {
            energyBar.maxValue = Player.PlayerShip.Reactor.MaxEnergy;
            energyBar.value = Player.PlayerShip.Reactor.Energy;

            // Hull is shown as a percentage, e.g. integrity 0.75 becomes 75 of 100.
            hullBar.maxValue = 100;
            hullBar.value = Player.PlayerShip.hullIntegrity * 100;
        }
	}
}
