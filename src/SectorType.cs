/// <summary>
/// Enum of sector types with explicit integer values, grouped by hundreds.
/// </summary>
public enum SectorType {
    DEFAULT = 0,
    PLANET_TEST = 10,
    MAIN_SEQUENCE = 50,
    LEGION_TRAINING_1 = 101,
    LEGION_1 = 102,
    WRAE_1 = 201,
}
