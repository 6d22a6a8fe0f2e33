/// <summary>
/// Enum of commodity kinds with explicit integer values, left with gaps and grouped into ranges.
/// </summary>
public enum Commodity {
    FUEL = 100,
    CREW = 200,
    FOOD = 250,
    MISSILES = 300,

    TITANIUM = 1000,
    NEUTRONIUM = 1100,
    ULTRUM = 1200,
    CHIRALITE = 1300,
    PLATINUM = 1400,
    YTTRIUM = 1500,
    GOLD = 1600,
    COBALT_60 = 1700,

    RESEARCH_POINTS = 5000,
}
