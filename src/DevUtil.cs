/*
 * Debug helper that shows a rolling frame-rate readout every frame and, only in debug builds,
 * handles developer hotkeys and adds a detection range bonus to the player's ship. It follows
 * Player.PlayerShip, moving its stat-modifier registration from the old ship to the new one, so
 * GetModifier reports the boost that F5 cycles. FpsSample writes into two ring buffers of
 * sampleSize entries, which Start must allocate before the first Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class DevUtil : MonoBehaviour, IStatModifier {

    public int sampleSize = 10;
    float[] frameSamples;
    float[] taskSamples;
    int fpsIndex;
    public Text fpsDisplay;
    public Text playerSpeed;
    GameData quickSave;

    Ship playerShip;
    List<Stat> modifies;

    int detectionBoost = 0;

    public PlanetAnomaly anomaly;

    void Start() {
        frameSamples = new float[sampleSize];
        taskSamples = new float[sampleSize];
    }

    void Update() {
        FpsSample();

        // Only do these if we're a DebugBuild
        if(!Debug.isDebugBuild) {
            return;
        }

        // Comparing against the cached ship moves the modifier when the player changes or loses
        // their ship, without registering twice on the same ship.
        if (playerShip != Player.PlayerShip) {
            if(playerShip != null) {
                playerShip.Stats.RemoveStatModifier(this);
            }
            playerShip = Player.PlayerShip;
            if (playerShip != null) {
                playerShip.Stats.AddStatModifier(this);
            }
        }

        if(playerShip != null) {
            playerSpeed.text = "Player Speed: " + playerShip.Rigid.velocity.magnitude ;
        }

        // ESC PAUSES/UNPAUSES
        if(Input.GetKeyDown(KeyCode.Escape)) {
            GameManager.IsPaused = !(GameManager.IsPaused);
        }

        // "C" PUSHES THE SHIP FORWARD
        if (Input.GetKey(KeyCode.C) && Player.PlayerShip != null) {
            Player.PlayerShip.Rigid.AddForce(Player.PlayerShip.transform.forward * 10, ForceMode.VelocityChange);
        }

        // "Keypad -" SLOWS DOWN TIME
        if (Input.GetKeyDown(KeyCode.KeypadMinus)) {
            GameManager.unpausedTimeScale *= 3 / 4f;
            // Steps of 3/4 and 1.333 do not return exactly to 1: for example, 1 × 0.75 × 1.333 ≈
            // 0.99975. A scale within 0.1 of 1 is therefore snapped back to 1.
            if (Mathf.Abs(GameManager.unpausedTimeScale - 1) < 0.1f) {
                GameManager.unpausedTimeScale = 1;
            }
        }

        // "Keypad +" SPEEDS UP TIME
        if (Input.GetKeyDown(KeyCode.KeypadPlus)) {
            GameManager.unpausedTimeScale *= 1.333f;
            if (Mathf.Abs(GameManager.unpausedTimeScale - 1) < 0.1f) {
                GameManager.unpausedTimeScale = 1;
            }
            Debug.Log(GameManager.unpausedTimeScale);
        }

        if (Input.GetKeyDown(KeyCode.KeypadEnter) && Player.PlayerShip != null) {
            IList<Ship> ships = GameWorld.Ships;
            // Passes control to the next ship in GameWorld.Ships and wraps from the last ship to
            // the first; nothing changes if the player ship is not in the list.
            int index = ships.IndexOf(Player.PlayerShip);
            if(index >= 0) {
                index++;
                if(index >= ships.Count) {
                    index = 0;
                }
                Player.PlayerShip = ships[index];
            }
        }


        // "F1" TOGGLES HUD
        if (Input.GetKeyDown(KeyCode.F1)) {
            UIManager.ShowHUD = !UIManager.ShowHUD;
        }

        // "F5" BOOSTS DETECTION
        if (Input.GetKeyDown(KeyCode.F5)) {
            // Each press adds 500, giving 500, 1000, 1500 and 2000, and the next press wraps back
            // to 0.
            detectionBoost += 500;
            if(detectionBoost > 2000) {
                detectionBoost = 0;
            }
        }

        // "F6" QUICKSAVES
        if (Input.GetKeyDown(KeyCode.F6)) {
            quickSave = GameManager.QuickSave();
            foreach (SectorData sd in quickSave.sectors) {
                Debug.Log(sd.sectorId);
            }

            string s = JsonConvert.SerializeObject(quickSave);
            Debug.Log(s);
        }

        if (Input.GetKeyDown(KeyCode.F7)) {
            GameManager.QuickLoad();
        }


        // PLAYERSHIP DIES
        if (Input.GetKeyDown(KeyCode.F9) && Player.PlayerShip != null) {
            Player.PlayerShip.GetModuleAt(HexCoordinates.Origin).Health.Kill();
        }

        // OPEN STATION
        if (Input.GetKeyDown(KeyCode.F10)) {
            Manager<UIManager>.Instance.stationScreen.OpenStation();
        }

    }

    void FpsSample() {
        // Cycle average of delta times, find average over time
        if (fpsIndex >= frameSamples.Length) {
            fpsIndex = 0;
        }

        frameSamples[fpsIndex] = Time.unscaledDeltaTime;
        taskSamples[fpsIndex] = Manager<GameTaskManager>.Instance.lastFrameTime;

        float frameTotal = 0;
        float taskTotal = 0;
        for (int i = 0; i < frameSamples.Length; i++) {
            frameTotal += frameSamples[i];
            taskTotal += taskSamples[i];
        }

        // The average covers the whole buffer, including slots still zero in the first frames: ten
        // samples of 0.02 s give 10 / 0.2 = 50 FPS. taskFps does the same with the task manager's
        // lastFrameTime.
        int frameFps = (int)(frameSamples.Length / frameTotal);
        int taskFps = (int)(taskSamples.Length / taskTotal);

        fpsIndex++;

        if (fpsDisplay != null) {
            fpsDisplay.text = "FPS: " + frameFps + " / " + taskFps;
        }
    }

    /// <summary>
    /// The list is built on the first call and reused afterwards, and it names detection range as
    /// the only stat this modifier affects.
    /// </summary>
    public List<Stat> GetModifies() {
        if (modifies == null) {
            modifies = new List<Stat>();
            modifies.Add(Stat.DETECTION_RANGE);
        }

        return modifies;
    }

    public int GetModifier(Stat stat) {
        if(stat == Stat.DETECTION_RANGE) {
            return detectionBoost;
        }

        return 0;
    }

    /// <summary>
    /// The position-based overload returns 0 for every stat.
    /// </summary>
    public int GetModifier(Stat stat, Vector3 coordinates) {
        return 0;
    }
}
