using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Fixed-size ship icon: a scale of 50 gives 50 / 3000 ≈ 0.0167 on the map.
/// </summary>
public class ShipIcon : MapIcon {
    private Ship ship;
    public float scale = 50f;

    public override PersistentObject Persistent {
        get {
            return ship;
        }
        set {
            ship = (Ship) value;

            var iconScale = scale / 3000f;
            visual.transform.localScale = new Vector3(iconScale, iconScale, iconScale);

            // Enemies of the player take the enemy colour, all others the friendly one.
            if (ship.Owner.IsEnemy(TeamId.PLAYER)) {
                // Make the Visual RED
                visual.GetComponent<Renderer>().material.SetColor("_TintColor", TeamManager.Instance.enemyColor);
            }
            else {
                visual.GetComponent<Renderer>().material.SetColor("_TintColor", TeamManager.Instance.friendlyColor);
            }
        }
    }
}
