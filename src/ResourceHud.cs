/*
 * Refreshes the player's crew and missile counts every frame. The missile icon and count are shown
 * only while the ship has missile modules.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ResourceHud : MonoBehaviour
{
    public TextMeshProUGUI crewText;

    public Image missileIcon;
    public TextMeshProUGUI missileText;

    private void Update()
    {
        // Without a player ship, the HUD keeps whatever it showed last.
        if (Player.PlayerShip != null)
        {
            if (Player.PlayerShip.Missiles.HasModules)
            {
                //Show the hud elements
                missileIcon.gameObject.SetActive(true);
                missileText.gameObject.SetActive(true);
            }
            else
            {
                //Hide the hud elements
                missileIcon.gameObject.SetActive(false);
                missileText.gameObject.SetActive(false);
            }

            crewText.text = Player.PlayerShip.Commodities.Crew.ToString();
            // Updated even while hidden, so the count is already current when the widgets
            // reappear.
            missileText.text = Player.PlayerShip.Commodities.Missiles.ToString();
        }
    }
}
