using UnityEngine;

/// <summary>
/// Runs the game: what the player is doing, pausing, loading the live sector from game data, and
/// the quick save.
/// </summary>
public class GameManager : Manager<GameManager> {
    public enum GameContext {
        IN_GAME,
        MODAL_DIALOG,
        STATION
    }

    public static GameContext Context = GameContext.IN_GAME;
    public static float unpausedTimeScale = 1;

    [Tooltip("Holds the objects of the sector the player is in")]
    public GameSector liveSector;
    public PersistentFactory persistentFactory;

    private static bool isPaused;
    private static GameData gameData;
    private static GameData quickSave;

    /// <summary>
    /// Paused time stands still; otherwise it runs at unpausedTimeScale.
    /// </summary>
    public static bool IsPaused {
        get { return isPaused; }
        set {
            isPaused = value;
            Time.timeScale = value ? 0 : unpausedTimeScale;
        }
    }

    private void Awake() {
        Context = GameContext.IN_GAME;
        IsPaused = false;
        quickSave = null;

        Manager<SoundManager>.Instance.Init();
        Manager<AnomalyManager>.Instance.Init();
        Manager<ProceduralManager>.Instance.Init();
        Manager<MapManager>.Instance.Init();
        Manager<VisibilityManager>.Instance.Init();
        Manager<UIManager>.Instance.Init();
    }

    private void Update() {
        // Follows changes to unpausedTimeScale
        IsPaused = isPaused;
    }

    /// <summary>
    /// Clears the live world, makes the player's sector live from its data, spawns the player's ship
    /// at the player's coordinates, and rebuilds the map from the whole game.
    /// </summary>
    public void LoadFromData(GameData data) {
        gameData = data;

        // Switched off at once, so nothing of the old sector acts for the rest of this frame
        foreach (Transform child in liveSector.transform) {
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }

        SuperCoordinates coordinates = data.playerData.playerCoordinates;
        GameWorld.PlayerCoordinates = new SuperCoordinates(coordinates);

        string sectorId = GameSector.GetSectorId(coordinates.universe, coordinates.uX, coordinates.uZ);
        SectorData sector = data.sectors.Find(s => s.sectorId == sectorId);
        if (sector != null) {
            foreach (PersistentData persistentData in sector.persistents) {
                Spawn(persistentData);
            }
        }

        var ship = (Ship) Spawn(data.playerData.playerShipData);
        ship.transform.position = new Vector3(coordinates.localX, 0, coordinates.localZ);
        Player.PlayerShip = ship;

        MapManager.LoadFromGameData(data);
    }

    private PersistentObject Spawn(PersistentData data) {
        GameObject instance = persistentFactory.GetInstance(data.prefabName);
        instance.transform.SetParent(liveSector.transform, false);

        var persistent = instance.GetComponent<PersistentObject>();
        persistent.LoadFromData(data);
        return persistent;
    }

    /// <summary>
    /// The game as it is now, kept for QuickLoad: the other sectors as they were loaded, the live
    /// sector and the player saved afresh.
    /// </summary>
    public static GameData QuickSave() {
        var data = new GameData();
        data.sectors.AddRange(gameData.sectors);

        SuperCoordinates coordinates = GameWorld.PlayerCoordinates;
        SectorData live = Instance.liveSector.GetSaveData();
        live.sectorId = GameSector.GetSectorId(coordinates.universe, coordinates.uX, coordinates.uZ);
        data.SetSectorData(live);

        data.playerData = new PlayerData();
        data.playerData.playerShipData = Player.PlayerShip.GetSaveData();
        data.playerData.playerCoordinates = Player.PlayerShip.SuperCoordinates;

        gameData = data;
        quickSave = data;
        return data;
    }

    public static void QuickLoad() {
        if (quickSave != null) {
            Instance.LoadFromData(quickSave);
        }
    }
}
