using UnityEngine;

/// <summary>
/// A gate to a connected sector. The player's ship that comes into its radius goes to its
/// destination, the arrival point in the other sector, which becomes the live sector.
/// </summary>
public class WarpNexus : PersistentObject {
    public SuperCoordinates destination;
    public bool showLine;
    [Tooltip("A player ship this close goes through")]
    public float radius = 40;

    private bool playerInside = true;

    /// <summary>
    /// Only coming in counts, so a ship that arrives inside a nexus stays until it leaves and returns.
    /// </summary>
    private bool PlayerInside {
        get {
            Ship ship = Player.PlayerShip;
            return ship != null && ship.IsAlive && Vector3.Distance(ship.Position, Position) < radius;
        }
    }

    protected override void Start() {
        base.Start();
        playerInside = PlayerInside;
    }

    protected override void Update() {
        base.Update();

        bool inside = PlayerInside;
        if (inside && !playerInside && GameManager.Context == GameManager.GameContext.IN_GAME) {
            Travel();
        }
        playerInside = inside;
    }

    private void Travel() {
        showLine = true;
        SoundManager.PlaySound(SoundManager.GameSound.WARP_OUT, Player.PlayerPosition);

        var arrival = new SuperCoordinates(destination);
        if (arrival.universe == null) {
            arrival.universe = GameWorld.PlayerCoordinates.universe;
        }

        GameData data = GameManager.QuickSave();
        data.playerData.playerCoordinates = arrival;
        Manager<GameManager>.Instance.LoadFromData(data);

        SoundManager.PlaySound(SoundManager.GameSound.WARP_IN, Player.PlayerPosition);
    }

    protected override PersistentData NewSaveData() {
        return new WarpNexusData();
    }

    public override PersistentData GetSaveData() {
        var data = (WarpNexusData) base.GetSaveData();
        data.destination = destination;
        return data;
    }

    public override void LoadFromData(PersistentData data) {
        base.LoadFromData(data);
        destination = ((WarpNexusData) data).destination;
    }
}
