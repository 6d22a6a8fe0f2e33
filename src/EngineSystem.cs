using UnityEngine;

/// <summary>
/// Moves its ship: thrust up to THRUST_MAX, INERTIA_DAMPING slowing it without thrust, turning,
/// and the hopper, which charges a jump straight ahead and makes it at once.
/// </summary>
public class EngineSystem : MonoBehaviour {
    [Tooltip("Degrees a second at full turn")]
    public float turnRate = 90;
    [Tooltip("Jump distance gained each second the hopper charges")]
    public float hopperChargeRate = 300;
    public float maxHopDistance = 1500;

    public bool Thrust { get; set; }

    /// <summary>
    /// -1 turns left, 1 turns right.
    /// </summary>
    public float Turn { get; set; }

    public bool HopperCharging { get; private set; }

    public float HopDistance { get; private set; }

    public SuperCoordinates HopDestination {
        get {
            SuperCoordinates destination = ship.SuperCoordinates;
            Vector3 offset = transform.forward * HopDistance;
            destination.localX += offset.x;
            destination.localZ += offset.z;
            return destination;
        }
    }

    private Ship ship;

    private void Awake() {
        ship = GetComponent<Ship>();
    }

    private void Update() {
        Rigidbody rigid = ship.Rigid;
        float thrustMax = ship.Stats.GetStatValue(Stat.THRUST_MAX);
        if (Thrust) {
            // Full speed is reached in about a second
            rigid.velocity = Vector3.MoveTowards(rigid.velocity, transform.forward * thrustMax, thrustMax * Time.deltaTime);
        } else {
            rigid.velocity = Vector3.MoveTowards(rigid.velocity, Vector3.zero, ship.Stats.GetStatValue(Stat.INERTIA_DAMPING) * Time.deltaTime);
        }

        rigid.angularVelocity = Vector3.up * (Turn * turnRate * Mathf.Deg2Rad);
    }

    public void ChargeHopper() {
        HopperCharging = true;
        HopDistance = Mathf.Min(HopDistance + hopperChargeRate * Time.deltaTime, maxHopDistance);
    }

    public void Hop() {
        transform.position += transform.forward * HopDistance;
        HopDistance = 0;
        HopperCharging = false;
    }
}
