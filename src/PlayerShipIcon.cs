/*
 * Player ship marker. It copies the ship's map position and rotation each frame and draws a line
 * to the hop destination while the hopper charges.
 */
using UnityEngine;

public class PlayerShipIcon : MapIcon {
    public LineRenderer hopperLine;

    private Ship ship;
    public float scale = 50f;

    public override PersistentObject Persistent {
        get {
            return ship;
        }
        set {
            ship = (Ship) value;

            // The default scale of 50 gives about 0.0167.
            var iconScale = scale / 3000f;
            visual.transform.localScale = new Vector3(iconScale, iconScale, iconScale);
        }
    }

    protected override void Update() {
        base.Update();

        if (ship != null) {
            transform.position = Persistent.SuperCoordinates.MapCoordinates;
            transform.rotation = ship.transform.rotation;

            // The hopper line shows only while charging, from the ship to its hop destination.
            if (ship.Engines.HopperCharging) {
                hopperLine.enabled = true;
                hopperLine.SetPosition(0, ship.SuperCoordinates.MapCoordinates);
                hopperLine.SetPosition(1, ship.Engines.HopDestination.MapCoordinates);
            } 
            else {
                hopperLine.enabled = false;
            }
        }
    }

    // Need to make sure this updates after Player so No ship icon jitter
    private void LateUpdate() {
        // Sets the position again after all Update calls.
        if (ship != null) {
            transform.position = Persistent.SuperCoordinates.MapCoordinates;
        }
    }
}
