using UnityEngine;

/// <summary>
/// The player: the ship they fly, and their keys. W thrusts, A and D turn, Space held charges the
/// hopper and hops on release, E scans or surveys the planet in reach, M switches the map, and the
/// mouse wheel zooms.
/// </summary>
public class Player : Manager<Player> {
    public CameraController cameraController;

    [Tooltip("How far beyond a planet's surface it can be scanned or surveyed")]
    public float interactionRange = 100;

    private static Ship playerShip;

    public static Ship PlayerShip {
        get { return playerShip; }
        set { playerShip = value; }
    }

    public static Vector3 PlayerPosition {
        get { return playerShip != null ? playerShip.Position : Vector3.zero; }
    }

    private void Update() {
        InteractionPrompt prompt = Manager<UIManager>.Instance.interactionPrompt;
        bool inGame = GameManager.Context == GameManager.GameContext.IN_GAME;
        bool flying = inGame && playerShip != null && playerShip.IsAlive;

        if (inGame) {
            if (Input.GetKeyDown(KeyCode.M)) {
                cameraController.IsMapMode = !cameraController.IsMapMode;
            }

            if (Input.mouseScrollDelta.y != 0) {
                cameraController.Zoom(Input.mouseScrollDelta.y);
            }
        }

        if (playerShip == null) {
            prompt.IsShown = false;
            return;
        }

        EngineSystem engines = playerShip.Engines;
        engines.Thrust = flying && Input.GetKey(KeyCode.W);
        engines.Turn = 0;
        if (flying && Input.GetKey(KeyCode.A)) {
            engines.Turn -= 1;
        }
        if (flying && Input.GetKey(KeyCode.D)) {
            engines.Turn += 1;
        }

        if (flying && Input.GetKey(KeyCode.Space)) {
            engines.ChargeHopper();
        } else if (engines.HopperCharging) {
            engines.Hop();
        }

        Planet planet = flying ? Planet.InReach(PlayerPosition, interactionRange) : null;
        prompt.IsShown = planet != null;
        if (planet != null) {
            prompt.SetText(planet.name, planet.Prompt);
            if (Input.GetKeyDown(KeyCode.E)) {
                planet.Interact(playerShip);
            }
        }
    }

    /// <summary>
    /// After the ship has moved, its coordinates and the cameras follow it.
    /// </summary>
    private void LateUpdate() {
        if (playerShip != null && GameWorld.PlayerCoordinates != null) {
            GameWorld.PlayerCoordinates.localX = playerShip.Position.x;
            GameWorld.PlayerCoordinates.localZ = playerShip.Position.z;
        }

        cameraController.OrderedUpdate();
    }
}
