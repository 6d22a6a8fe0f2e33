/*
 * Warp nexus marker, with an optional line to its destination. The line fades in and out following
 * showLine, which is read from the live nexus each frame or from saved data.
 */
using UnityEngine;

public class NexusIcon : MapIcon {
    public float scale = 0;

    public LineRenderer lineRenderer;

    [System.NonSerialized]
    public bool showLine = false;

    private WarpNexus nexus;

    /// <summary>
    /// The getter returns the cast field and the setter never calls the base setter, so the base
    /// class sees the nexus through this getter.
    /// </summary>
    public override PersistentObject Persistent {
        get {
            return nexus;
        }
        set {
            nexus = (WarpNexus) value;
            showLine = nexus.showLine;

            InitFromPrefab(nexus);

            if (lineRenderer != null) {
                SetLine(nexus.SuperCoordinates, nexus.destination);
            }
        }
    }

    protected override void Update() {
        base.Update();

        if (nexus != null) {
            showLine = nexus.showLine;
        }

        if (lineRenderer == null) {
            return;
        }

        // Alpha moves one unit per second. Both ends take the start colour.
        Color color = lineRenderer.startColor;
        if (showLine) {
            color.a = Mathf.MoveTowards(color.a, 1f, Time.deltaTime);
        }
        else {
            color.a = Mathf.MoveTowards(color.a, 0f, Time.deltaTime);
        }

        lineRenderer.startColor = color;
        lineRenderer.endColor = color;
    }

    // avoid overriding Start, which is called from Object Factory afterwards
    public override void LoadFromData(SuperCoordinates sectorCoord, PersistentData data, PersistentObject prefab) {
        base.LoadFromData(sectorCoord, data, prefab);

        var nexusData = (WarpNexusData) data;

        var start = new SuperCoordinates(sectorCoord);
        start.localX = data.x;
        start.localZ = data.z;

        showLine = nexusData.showLine;
        if (lineRenderer != null) {
            SetLine(start, nexusData.destination);
        }

        var nexus = (WarpNexus) prefab;
        InitFromPrefab(nexus);
    }

    private void InitFromPrefab(WarpNexus nexus) {
        // The default scale of 0 gives a zero-size icon. A scale of 50 gives about 0.0167.
        float iconScale = scale / 3000f;
        visual.transform.localScale = new Vector3(iconScale, iconScale, iconScale);
    }

    private void SetLine(SuperCoordinates start, SuperCoordinates end) {
        // The line is drawn only when start is not to the right of end on the map x axis. Of two
        // nexuses pointing at each other from different x positions, only the left one draws it.
        if (start.MapCoordinates.x > end.MapCoordinates.x) {
            lineRenderer.enabled = false;
        }
        else {
            lineRenderer.SetPositions(new [] {start.MapCoordinates, end.MapCoordinates});
            lineRenderer.enabled = true;
        }
    }
}
