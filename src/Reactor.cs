using UnityEngine;

/// <summary>
/// The ship's energy: up to ENERGY_RESERVES, refilling at ENERGY_PRODUCTION_100 hundredths a second.
/// </summary>
public class Reactor : MonoBehaviour {
    public float Energy { get; private set; }

    private Ship ship;

    public float MaxEnergy {
        get { return ship.Stats.GetStatValue(Stat.ENERGY_RESERVES); }
    }

    private void Awake() {
        ship = GetComponent<Ship>();
    }

    private void Start() {
        Energy = MaxEnergy;
    }

    private void Update() {
        float production = ship.Stats.GetStatValue(Stat.ENERGY_PRODUCTION_100) / 100f;
        Energy = Mathf.Min(MaxEnergy, Energy + production * Time.deltaTime);
    }
}
