/*
 * Tracks damageable targets and visibility modifiers, and answers whether the player can see
 * something, live or on the map. Visibility works on a log2 scale: each point halves the apparent
 * distance. An object is seen when its apparent distance falls below the viewer's detection range.
 * Update prunes dead targets and modifiers whose persistent is gone, once per frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VisibilityManager : Manager<VisibilityManager> {
    public delegate bool HealthTest(Health health);

    public List<Health> targetList = new List<Health>();

    public List<IVisibilityModifier> visibilityModifiers = new List<IVisibilityModifier>();

    public static void RegisterHealth(Health health) {
        Instance.targetList.Add(health);
    }

    /// <summary>
    /// Returns only living targets that also pass the caller's test.
    /// </summary>
    public static List<Health> GetTargets(HealthTest test) {
        var result = new List<Health>();
        foreach (var health in Instance.targetList) {
            if (health.IsAlive && test(health)) {
                result.Add(health);
            }
        }

        return result;
    }

    /// <summary>
    /// A second registration of the same modifier is logged and ignored.
    /// </summary>
    public static void RegisterModifier(IVisibilityModifier modifier) {
        if (Instance.visibilityModifiers.Contains(modifier)) {
            Debug.LogWarning("Duplicate modifier: " + modifier);
            return;
        }

        Instance.visibilityModifiers.Add(modifier);
    }

    /// <summary>
    /// Adds up the contribution of every active modifier, each given its distance to position.
    /// </summary>
    public static float GetModifierAt(Vector3 position) {
        float modifier = 0f;
        foreach (var entry in Instance.visibilityModifiers) {
            // A skip mostly useful for destroyed mines
            if (entry.Persistent != null && entry.Persistent.gameObject.activeInHierarchy) {
                float dist = Vector3.Distance(position, entry.Persistent.Position);

                modifier += entry.GetModifierAt(dist);
            }
        }

        return modifier;
    }

    private static readonly Predicate<Health> REMOVE_HEALTH_TEST = (item) => (!item.IsAlive);

    private static readonly Predicate<IVisibilityModifier> REMOVE_MOD_TEST = (item) => (item.Persistent == null);

    private void Update() {
        targetList.RemoveAll(REMOVE_HEALTH_TEST);

        Instance.visibilityModifiers.RemoveAll(REMOVE_MOD_TEST);
    }

    public override void Init() {
    }

    /// <summary>
    /// A ratio above 1 means the apparent distance is under the player's detection range.
    /// </summary>
    public static bool CanPlayerSee(Visible visible) {
        if (GetApparentVisibility(Player.PlayerShip, visible) > 1) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Map distance is multiplied by 3000 to get world distance. Without a player ship the
    /// detection range falls back to 1.
    /// </summary>
    public static bool IsMapVisible(Vector3 subjectMapCoord, float subjectVisibility) {
        float detectionRange = 1;
        if (Player.PlayerShip != null) {
            detectionRange = Player.PlayerShip.Stats.GetStatValue(Stat.DETECTION_RANGE);
        }

        if (GameWorld.PlayerCoordinates != null) {
            // Points about 0.1 map units apart come out about 300 world units apart.
            float off = Vector3.Distance(GameWorld.PlayerCoordinates.MapCoordinates, subjectMapCoord) * 3000;
            // always see ourself
            if (off < 1) {
                return true;
            }

            float dist = VisibilityManager.GetApparentDistance(off, subjectVisibility);
            if (dist < detectionRange) {
                return true;
            }
        }

        return false;
    }

    // NOTE: this will return a larger value if the Visible is more visible (makes distance a bit confusing)
    public static float GetApparentVisibility(Ship viewer, Visible visible) {
        if (visible == null) {
            return 0;
        }

        if (!visible.gameObject.activeInHierarchy) {
            return 0;
        }

        if (viewer == null) {
            return 0;
        }

        float range = viewer.Stats.GetStatValue(Stat.DETECTION_RANGE);
        float rawDist = Vector3.Distance(viewer.Position, visible.transform.position);
        float dist = VisibilityManager.GetApparentDistance(rawDist, visible.Visibility);

        // avoid divide by zero
        if (dist < 1) {
            return float.MaxValue;
        }

        return (range / dist);
    }

    // NOTE: will return a smaller distance for larger visibilities
    public static float GetApparentDistance(float distance, float visibility) {
        // Visibility 1 halves the distance, 0 leaves it unchanged, and −1 doubles it.
        return distance / Mathf.Pow(2, visibility);
    }
}
