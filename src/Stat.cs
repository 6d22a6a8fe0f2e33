/// <summary>
/// Enum of stats with implicit sequential values from zero, so inserting a member shifts the
/// integer value of every later member.
/// </summary>
public enum Stat {
    ARMOR,

    // Energy
    ENERGY_RESERVES,
    ENERGY_PRODUCTION_100,

    // Plasma
    PLASMA_DAMAGE,
    PLASMA_UNUSED,
    PLASMA_RANGE,

    // Motion
    INERTIA_DAMPING,
    THRUST_MAX,

    // Missiles
    MISSILES_RANGE,
    MISSILES_DAMAGE,
    MISSILES_MAX,

    // Other
    REPAIR_RATE_100,
    DROP_PICKUP_RANGE,
    DETECTION_RANGE,
}
