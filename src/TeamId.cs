/// <summary>
/// Enum of team identifiers with explicit sequential values, NEUTRAL as zero.
/// </summary>
public enum TeamId {
    NEUTRAL = 0,
    OBSTACLE = 1,
    PLAYER = 2,
    STARCOM = 3,
    LEGION = 4,
    WRAE = 5,
}
