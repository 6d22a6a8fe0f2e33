/// <summary>
/// Enum of orbit kinds with explicit integer values, left with gaps and grouped by hundreds.
/// </summary>
public enum OrbitType {
    PLANET_TEST = 10,
    MAIN_INNER = 100,
    MAIN_HABITABLE = 110,
    MAIN_OUTER = 120,
    NEBULA = 200,
    NEBULA_STORM = 210,
    NEBULA_BLUE = 220,
    NEBULA_RUST = 230,
    NEBULA_SUNSET = 240,
}
