/*
 * Base for map markers that stand in for persistent objects. Each frame an icon follows its
 * persistent, fades its tint alpha toward shown or hidden, and rescales with the map zoom.
 * Visibility is recomputed only every SLOW_UPDATE seconds and cached. An icon is set up either
 * through the Persistent setter for a live object or through LoadFromData from saved data. After
 * PersistentDestroyed it fades out and then destroys its own GameObject.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public abstract class MapIcon : MonoBehaviour {
    /// <summary>
    /// Seconds between visibility checks.
    /// </summary>
    public const float SLOW_UPDATE = .5f;

    public Renderer visual;

    /// <summary>
    /// Scale is 1 + MapScale · mapScaling, so 0 keeps the icon the same size at every zoom.
    /// </summary>
    public float mapScaling = 0;

    [ReadOnly]
    public bool canPlayerSee = false;

    [ReadOnly]
    public bool canPlayerMapSee = false;

    /// <summary>
    /// Once set, this overrides the cached visibility. In this class only LoadFromData can clear
    /// it.
    /// </summary>
    [ReadOnly]
    public bool permanentlyVisible = false;

    [ReadOnly]
    public float alpha = 0.01f;

    private bool isDestroyed = false;

    [ReadOnly]
    public float lastVisibility = 0;

    private bool cachedIsVisible = false;

    private float slowTimer = 0;

    private float lastMapScale = -1;

    public virtual PersistentObject Persistent { get; set; }

    /// <summary>
    /// A destroyed icon always reads as hidden, ahead of permanent visibility.
    /// </summary>
    public bool IsVisible
    {
        get
        {
            if (isDestroyed) {
                return false;
            }

            if (permanentlyVisible) {
                return true;
            }

            return cachedIsVisible;
        }
    }

    public void PersistentDestroyed() {
        isDestroyed = true;
    }

    // avoid overriding Start, which is called from Object Factory afterwards
    public virtual void LoadFromData(SuperCoordinates sectorCoord, PersistentData data, PersistentObject prefab) {
        var coords = new SuperCoordinates(sectorCoord);
        coords.localX = data.x;
        coords.localZ = data.z;

        lastVisibility = data.lastVisibility;
        permanentlyVisible = data.playerDiscovered;

        // Local position, so the final world spot depends on the parent that MapManager assigns
        // right after.
        transform.localPosition = coords.MapCoordinates;
    }

    private void Start() {
        alpha = 0.01f;
    }

    protected virtual void Update() {

        // Slow update for expensive visiblity calcs
        slowTimer += Time.deltaTime;
        // The timer resets to 0 instead of subtracting, so checks come slightly more than 0.5 s
        // apart.
        if (slowTimer > SLOW_UPDATE) {
            slowTimer = 0;

            SlowUpdate();
        }

        if (IsVisible) {
            // Update position if persistent is alive
            if (Persistent != null) {
                transform.position = Persistent.SuperCoordinates.MapCoordinates;

                // A discovered, map-permanent object stays shown even after the player loses sight
                // of it.
                if (Persistent.HasPlayerDiscovered && Persistent.IsMapPermanent) {
                    permanentlyVisible = true;
                }
            }

            if (alpha < 1) {
                // Alpha moves half a unit per second, so a full fade takes about 2 seconds.
                alpha = Mathf.MoveTowards(alpha, 1, Time.deltaTime / 2);

                var color = visual.material.GetColor("_TintColor");
                color.a = alpha;
                visual.material.SetColor("_TintColor", color);
            }
        }
        else {
            if (alpha > 0) {
                alpha = Mathf.MoveTowards(alpha, 0, Time.deltaTime / 2);

                var color = visual.material.GetColor("_TintColor");
                color.a = alpha;
                visual.material.SetColor("_TintColor", color);
            }
            else if (isDestroyed) {
                Destroy(gameObject);
            }
        }

        // lastMapScale starts at -1, so the first frame always applies the scale; after that it
        // rescales only when the map scale changes.
        if (MapManager.MapScale != lastMapScale) {
            float scale = 1 + MapManager.MapScale * mapScaling;
            transform.localScale = new Vector3(scale, scale, scale);

            lastMapScale = MapManager.MapScale;
        }
    }

    /// <summary>
    /// An active persistent is checked with the live sight test. Otherwise the icon's ground-plane
    /// map position is checked with its saved visibility.
    /// </summary>
    private void SlowUpdate() {
        if (Persistent != null && Persistent.gameObject.activeInHierarchy) {
            canPlayerSee = VisibilityManager.CanPlayerSee(Persistent.Visible);

            cachedIsVisible = canPlayerSee;
        }
        else {
            canPlayerMapSee = VisibilityManager.IsMapVisible(new Vector3(transform.position.x, 0, transform.position.z), lastVisibility);

            cachedIsVisible = canPlayerMapSee;
        }
    }
}
