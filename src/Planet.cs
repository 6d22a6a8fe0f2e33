using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A planet: its look comes from its seed, and the player in reach can scan it and, where its
/// anomaly has a survey, send down a lander to survey it.
/// </summary>
public abstract class Planet : PersistentObject {
    public Transform visual;
    public List<PlanetEnvironment> environments = new List<PlanetEnvironment>();
    public Color mapTint = Color.white;
    public ScanEffect scanEffect;
    [Tooltip("Seconds a scan takes")]
    public float scanTime = 3;

    public int seed;
    public float scale = 50;
    public float rotationPeriod = 120;
    public int level;
    public string anomaly;
    public bool scanned;
    public bool surveyed;

    private static List<Planet> livePlanets = new List<Planet>();

    private bool scanning;
    private SurveyLander lander;

    public float Scale {
        get { return scale; }
    }

    public PlanetAnomaly Anomaly {
        get { return string.IsNullOrEmpty(anomaly) ? null : AnomalyManager.GetAnomaly(anomaly); }
    }

    /// <summary>
    /// What E does here, empty when it does nothing.
    /// </summary>
    public string Prompt {
        get {
            if (scanning) {
                return "Scanning...";
            }
            if (!scanned) {
                return "E: Scan";
            }
            return CanSurvey ? "E: Survey" : string.Empty;
        }
    }

    private bool CanSurvey {
        get { return lander == null && Anomaly != null && Anomaly.SurveyEncounter != null; }
    }

    public abstract void GenerateFromSeed(int seed);

    /// <summary>
    /// The nearest live planet whose surface is within range of the position, or null.
    /// </summary>
    public static Planet InReach(Vector3 position, float range) {
        Planet nearest = null;
        float nearestDistance = range;
        foreach (Planet planet in livePlanets) {
            float distance = Vector3.Distance(position, planet.Position) - planet.Scale / 2;
            if (distance < nearestDistance) {
                nearest = planet;
                nearestDistance = distance;
            }
        }
        return nearest;
    }

    protected override void Start() {
        base.Start();
        livePlanets.Add(this);
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        livePlanets.Remove(this);
    }

    /// <summary>
    /// Scans an unscanned planet, or surveys a scanned one whose anomaly has a survey to give.
    /// </summary>
    public void Interact(Ship ship) {
        if (!scanned && !scanning) {
            StartCoroutine(Scan(ship));
        } else if (scanned && CanSurvey) {
            lander = Instantiate(Manager<AnomalyManager>.Instance.landerPrefab);
            lander.landed = OnLanded;
            lander.Launch(ship, this);
        }
    }

    private IEnumerator Scan(Ship ship) {
        scanning = true;
        scanEffect.gameObject.SetActive(true);
        for (float elapsed = 0; elapsed < scanTime; elapsed += Time.deltaTime) {
            scanEffect.Progress = elapsed / scanTime;
            yield return null;
        }
        scanEffect.Progress = 1;
        scanEffect.gameObject.SetActive(false);
        scanning = false;
        scanned = true;

        PlanetAnomaly found = Anomaly;
        if (found != null) {
            Manager<UIManager>.Instance.crewMessages.ReportDiscovery(found.scanDiscovery);
            ship.Commodities.Adjust(Commodity.RESEARCH_POINTS, found.scanDiscovery.researchPoints);
            SoundManager.PlayUI(UISound.DISCOVERY);
        }
    }

    private void OnLanded() {
        // Where the panel can't open (see SurveyPanel.Show), the lander comes back unsurveyed.
        if (GameManager.Context != GameManager.GameContext.IN_GAME) {
            lander.Return();
            return;
        }
        SurveyPanel panel = Manager<UIManager>.Instance.surveyPanel;
        panel.OnPanelClose = OnPanelClose;
        panel.Anomaly = Anomaly;
        panel.Show();
    }

    private void OnPanelClose() {
        Manager<UIManager>.Instance.surveyPanel.OnPanelClose = null;
        lander.Return();
        surveyed = true;
    }

    protected override PersistentData NewSaveData() {
        return new PlanetData();
    }

    /// <summary>
    /// The saved scale sizes the visual, the rotation period drives its Rotate, and the seed its look.
    /// </summary>
    public override void LoadFromData(PersistentData data) {
        base.LoadFromData(data);
        visual.localScale = new Vector3(scale, scale, scale);

        Rotate rotate = GetComponent<Rotate>();
        if (rotate != null) {
            rotate.period = rotationPeriod;
        }

        GenerateFromSeed(seed);
    }
}
