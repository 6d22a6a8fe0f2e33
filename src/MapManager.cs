/*
 * Keeps one map icon per persistent id, parented under a single container. Icons come from saved
 * game data when a game loads and from live objects as they register. The lookup is static and
 * lasts until Init clears it, so a live object registering after a load takes over the icon made
 * from its saved data. The manager also publishes the map scale, computed from camera elevation
 * each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapManager : Manager<MapManager> {
    /// <summary>
    /// Elevation divided by minGameElevation, or 1 when there is no camera controller.
    /// </summary>
    private static float cachedScale = 0;

    public MapIcon playerShipIcon;

    public Transform mapContainer;

    // static reference to PersistentIds to MapIcon
    private static Dictionary<string, MapIcon> mapLookup = new Dictionary<string, MapIcon>();

    /// <summary>
    /// Reuses an existing icon for the id and rebinds it to the live object. Otherwise it makes a
    /// new icon from the object's own prefab, or the player ship icon when the object is the player
    /// ship and has none. Returns null when neither exists.
    /// </summary>
    public static MapIcon RegisterPersistent(PersistentObject po) {
        MapIcon mapIcon = null;

        // don't double load a map
        if (mapLookup.ContainsKey(po.persistentId)) {
            mapIcon = mapLookup[po.persistentId];
            mapIcon.Persistent = po;
        }
        else {
            // Make a Player icon if one exists
            if (po == Player.PlayerShip && Instance.playerShipIcon != null && po.mapIconPrefab == null) {
                mapIcon = UnityEngine.Object.Instantiate<MapIcon>(Instance.playerShipIcon);
            }

            // The player ship branch requires mapIconPrefab to be null, so at most one of these
            // two instantiations runs.
            if (po.mapIconPrefab != null) {
                mapIcon = UnityEngine.Object.Instantiate<MapIcon>(po.mapIconPrefab);
            }

            if (mapIcon != null) {
                mapIcon.transform.parent = Instance.mapContainer;
                mapIcon.Persistent = po;

                mapLookup[po.persistentId] = mapIcon;
            }
        }

        return mapIcon;
    }

    public static float MapScale {
        get {
            return cachedScale;
        }
    }

    public static float MapElevation {
        get {
            if (Player.Instance.cameraController != null) {
                return Player.Instance.cameraController.Elevation;
            }

            return 0;
        }
    }

    /// <summary>
    /// Clears all icons first, then builds icons only for sectors in the player's current universe.
    /// Persistents whose prefab has no icon, or whose prefab can't be found, get none.
    /// </summary>
    public static void LoadFromGameData(GameData gameData) {
        Reset();

        string universe = gameData.playerData.playerCoordinates.universe;

        foreach (var sectorData in gameData.sectors) {
            var sectorCoord = SuperCoordinates.FromSectorId(sectorData.sectorId);
            if (sectorCoord.universe != universe) {
                continue;
            }

            foreach (var persData in sectorData.persistents) {

                var prefab = PersistentFactory.GetPrefab(persData.prefabName);

                if (prefab == null) {
                    Debug.LogWarning("Failed to get prefab: " + persData.prefabName);
                    continue;
                }

                if (prefab.mapIconPrefab != null) {
                    var mapIcon = UnityEngine.Object.Instantiate<MapIcon>(prefab.mapIconPrefab);

                    mapIcon.LoadFromData(sectorCoord, persData, prefab);
                    mapIcon.transform.parent = Instance.mapContainer;

                    // Replaces any icon already stored under the same id.
                    mapLookup[persData.persistentId] = mapIcon;
                }
            }
        }

    }

    public static void Reset() {
        Instance.Init();
    }

    // Update is called once per frame
    void Update() {
        // For example, elevation 300 with minGameElevation 100 gives a map scale of 3.
        cachedScale = 1;
        if (Player.Instance.cameraController != null) {
            cachedScale = Player.Instance.cameraController.Elevation / Player.Instance.cameraController.minGameElevation;
        }
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so old icons stay under the container
    /// until then.
    /// </summary>
    public override void Init() {
        mapLookup.Clear();

        if (mapContainer == null) {
            mapContainer = new GameObject().transform;
            mapContainer.parent = transform;
            mapContainer.name = "Map Elements";
        }

        foreach (Transform child in mapContainer) {
            Destroy(child.gameObject);
        }
    }
}
