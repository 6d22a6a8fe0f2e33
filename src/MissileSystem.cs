using UnityEngine;

/// <summary>
/// The ship's missile modules. On the player's ship it keeps the missile lock on the nearest
/// visible enemy ship within MISSILES_RANGE.
/// </summary>
public class MissileSystem : MonoBehaviour {
    private Ship ship;

    public bool HasModules {
        get {
            foreach (ShipModule module in ship.Modules) {
                foreach (ModuleStat stat in module.stats) {
                    if (stat.stat == Stat.MISSILES_RANGE) {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    private void Awake() {
        ship = GetComponent<Ship>();
    }

    private void Update() {
        if (ship != Player.PlayerShip) {
            return;
        }

        Edgedar edgedar = Manager<UIManager>.Instance.edgedar;
        Ship target = HasModules && ship.IsAlive ? NearestTarget() : null;
        if (target != edgedar.MissileLock) {
            edgedar.MissileLock = target;
            if (target != null) {
                SoundManager.PlayUI(UISound.MISSILE_LOCK);
            }
        }
    }

    private Ship NearestTarget() {
        Ship nearest = null;
        float nearestDistance = ship.Stats.GetStatValue(Stat.MISSILES_RANGE);
        foreach (Health health in VisibilityManager.GetTargets(IsEnemyShip)) {
            Ship other = health.GetComponentInParent<Ship>();
            float distance = Vector3.Distance(ship.Position, other.Position);
            if (distance < nearestDistance) {
                nearest = other;
                nearestDistance = distance;
            }
        }
        return nearest;
    }

    /// <summary>
    /// A module of a live, visible ship of a team hostile to this ship's.
    /// </summary>
    private bool IsEnemyShip(Health health) {
        Ship other = health.GetComponentInParent<Ship>();
        return other != null && other != ship && other.IsAlive && other.Owner.IsEnemy(ship.Owner.teamId)
            && VisibilityManager.CanPlayerSee(other.Visible);
    }
}
