/*
 * Fades in a readout of the player's hop distance while the ship's hopper is charging and fades it
 * out otherwise, at half a unit of alpha per second.
 */
using UnityEngine;
using TMPro;

public class JumpStatus : MonoBehaviour
{
    public TextMeshProUGUI text;


    private CanvasGroup canvasGroup;



    private void Start()
    {
        if (text == null)
        {
            // Falls back to the first child text only when none was assigned.
            text = GetComponentInChildren<TextMeshProUGUI>();
        }
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
    }

    private void Update()
    {
        // With no player ship the panel keeps its last alpha and text.
        if (Player.PlayerShip == null)
        {
            return;
        }
        bool charging = Player.PlayerShip.Engines.HopperCharging;

        if (charging)
        {
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 1f, Time.deltaTime * 0.5f);
            // The cast truncates, e.g. 412.9 shows as 412.
            text.text = "Jump Distance:\n" + (int)Player.PlayerShip.Engines.HopDistance;
        } else
        {
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 0f, Time.deltaTime * 0.5f);
        }


    }


}
