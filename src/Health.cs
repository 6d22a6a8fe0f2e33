using UnityEngine;

/// <summary>
/// A module's health. A module taken back from its pool is whole again.
/// </summary>
public class Health : MonoBehaviour, IPoolableComponent {
    public float maxHealth = 100;
    public float health = 100;

    public bool IsAlive {
        get { return health > 0; }
    }

    public float Ratio {
        get { return maxHealth > 0 ? health / maxHealth : 0; }
    }

    private void Start() {
        VisibilityManager.RegisterHealth(this);
    }

    public void Kill() {
        health = 0;
        Ship ship = GetComponentInParent<Ship>();
        if (ship != null) {
            ship.RefreshTotalHealth();
        }
    }

    public void Recommission() {
        health = maxHealth;
    }
}
