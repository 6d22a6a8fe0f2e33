/// <summary>
/// Enum of planet environments, with the gas types set apart from 2000 upward.
/// </summary>
public enum PlanetEnvironment {
    DESERT = 0,
    ROCKY = 200,
    MOUNTAIN = 300,
    TEMPERATE = 400,
    WATER = 500,
    MOON = 600,
    ICE = 700,

    ORANGE_GAS = 2000,
    BLUE_GAS = 2100,
}
