/*
 * Starts a game session. Start generates the universe from the GameWorld seed, can swap in a
 * sector from a StaticSectorGenerator in the scene, can mark everything discovered, and then loads
 * the data through GameManager, timing each stage. DelayedStart quicksaves and quickloads after a
 * short wait. Update schedules a quickload two seconds after the player ship dies, and loadPending
 * keeps more than one restart from running at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SectorStart : MonoBehaviour {

    bool loadPending;

    public bool loadCurrentSector;
    public bool autoseed;
    public bool preExplored;
    public Ship playerShipPrefab;
    public bool openStation;
	
	void Start () {

        System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
        stopWatch.Start();

        // Assign our seed to random
        if (autoseed) {
            // The seed is overwritten before GenerateUniverse reads it, so each session produces a
            // different universe.
            Manager<GameWorld>.Instance.seed = Random.Range(0, int.MaxValue);
        }

        GameData data = GenerateUniverse();

        stopWatch.Stop();
        Debug.Log("Total # sectors: " + data.sectors.Count + ",  Universe generation time: " + stopWatch.ElapsedMilliseconds + " ms");

        if(loadCurrentSector) {
            StaticSectorGenerator gen = FindObjectOfType<StaticSectorGenerator>();
            if(gen != null) {
                SectorNodePlacement nodePlacement = new SectorNodePlacement();
                System.Random random = new System.Random();
                SectorData sect = gen.GenerateSector(GameWorld.UniverseGenerator.universe, nodePlacement, random);
                // The player is placed in the generated sector, whose id also gives its super
                // coordinates.
                SuperCoordinates supes = SuperCoordinates.FromSectorId(sect.sectorId);

                data.SetSectorData(sect);
                data.playerData.playerCoordinates = supes;
            }
        }

        if (preExplored) {
            // Mark all the warpnexus as discovered
            foreach (SectorData sect in data.sectors) {
                // Every persistent in every sector is flagged as discovered, and warp nexus
                // entries also get their line shown.
                foreach(PersistentData pers in sect.persistents) {
                    pers.playerDiscovered = true;
                    if(pers is WarpNexusData) {
                        ((WarpNexusData)pers).showLine = true;
                    }
                }
            }

        }


        // Load it all into the game!
        stopWatch.Reset();
        stopWatch.Start();
        Manager<GameManager>.Instance.LoadFromData(data);
        stopWatch.Stop();
        Debug.Log("Game load time: " + stopWatch.ElapsedMilliseconds + " ms");
        StartCoroutine(DelayedStart());
    }

    void Update() {
        // IsAlive is checked only while no restart is pending, so the coroutine starts once per
        // death.
        if (!loadPending && Player.PlayerShip != null && !Player.PlayerShip.IsAlive) {
            loadPending = true;
            StartCoroutine(DelayedRestart());
        }
    }


    private GameData GenerateUniverse() {
        GameData data = new GameData();
        GameWorld.UniverseGenerator.GenerateSectors(Manager<GameWorld>.Instance.seed, data);

        // When generation produces no sectors, the error is logged and the data is returned
        // without player data.
        SectorData sectorData = data.sectors.Count > 0 ? data.sectors[0] : null;
        if(sectorData == null) {
            Debug.LogError("Generator failed to produce any sectors");
            return data;
        }

        SuperCoordinates supes = SuperCoordinates.FromSectorId(sectorData.sectorId);

        PlayerData playerData = new PlayerData();
        if(playerShipPrefab != null) {
            playerData.playerShipData = playerShipPrefab.GetSaveData();
            // The player's ship save data gets a fixed persistent id; with no prefab, playerData
            // carries no ship data.
            playerData.playerShipData.persistentId = "THE PLAYER";
        }
        
        playerData.playerCoordinates = supes;
        data.playerData = playerData;

        return data;
    }

    IEnumerator DelayedStart() {
        // Wait for player ship to appear
        yield return new WaitForSeconds(0.4f);

        // Quicksave then quickload for whatever reason!
        GameManager.QuickSave();
        GameManager.QuickLoad();

        // Open our StationScreen for functional playtesting
        if (openStation) {
            Manager<UIManager>.Instance.stationScreen.OpenStation();
        }

    }

    IEnumerator DelayedRestart() {
        // Wait for player ship to explode
        yield return new WaitForSeconds(2);
        UIManager.ShowTutorial();
        // Load a quicksave
        GameManager.QuickLoad();
        // The flag is cleared only after the load, so a later death can trigger another restart.
        loadPending = false;
    }
}
