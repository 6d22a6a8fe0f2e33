/*
 * Checks that a seed generates a universe. It covers the log counts, the player's first sector,
 * one star per sector, planet scale and anomaly environments, warp nexus links, and the same save
 * from the same seed. It also covers the start settings, flood placement of sector nodes, how
 * nebulae change starting visibility, finite generator entries and which planets an anomaly fits.
 * SavedUniverse starts a seeded game, saves it and serialises the save to JSON without
 * persistentIds, so two runs can be compared as plain strings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class NewGameTests
{
    private static string SavedUniverse(int seed)
    {
        Play.Start("seed=" + seed);
        // The wait lets the game settle before F6 is pressed and the quick save is taken.
        Play.Do("wait 30", "F6");
        // Ids count up across games in one process, so they are left out
        return Regex.Replace(JsonConvert.SerializeObject(GameManager.QuickSave()), "\"persistentId\":\"[^\"]*\"", "");
    }

    [Fact]
    public void SeedGeneratesTheUniverseAndLoadsThePlayerInTheFirstSector()
    {
        // The log checks below expect the exact counts that seed 7 produces.
        string first = SavedUniverse(7);
        string log = Play.Log.ToString();
        Assert.Contains("Loaded 4 anomalies", log);
        Assert.Contains("Total # sectors: 19", log);
        Assert.Contains("Anomalies: 7, Planets: 38", log);
        Assert.Contains("Failed to find planet for Sunken Beacon", log);
        Assert.Contains("{\"sectors\":[{\"sectorId\":\"alpha:0,0\"", log);

        GameData save = GameManager.QuickSave();
        // The player's saved super coordinates map to "alpha:0,0", the first sector written in the
        // log.
        Assert.Equal("alpha:0,0", GameSector.GetSectorId("alpha", save.playerData.playerCoordinates.uX, save.playerData.playerCoordinates.uZ));
        Assert.All(save.sectors, s => Assert.Single(s.persistents.OfType<StarData>()));
        foreach (PlanetData planet in save.sectors.SelectMany(s => s.persistents).OfType<PlanetData>())
        {
            var prefab = (Planet)PersistentFactory.GetPrefab(planet.prefabName);
            float mean = prefab.GetComponent<ProceduralPlanet>().averageSize;
            // A planet's scale stays within half and one and a half times its prefab's
            // averageSize. For example, a mean of 10 allows 5 to 15.
            Assert.InRange(planet.scale, mean * 0.5f, mean * 1.5f);
            if (!string.IsNullOrEmpty(planet.anomaly))
            {
                // A planet with an anomaly must have that anomaly's environment among the prefab's
                // environments.
                Assert.Contains(AnomalyManager.GetAnomaly(planet.anomaly).environment, prefab.environments);
            }
        }
        foreach (SectorData sector in save.sectors)
        {
            foreach (WarpNexusData nexus in sector.persistents.OfType<WarpNexusData>())
            {
                string destination = GameSector.GetSectorId("alpha", nexus.destination.uX, nexus.destination.uZ);
                // Each nexus leads to a different sector that exists in the same save.
                Assert.NotEqual(sector.sectorId, destination);
                Assert.Contains(save.sectors, s => s.sectorId == destination);
            }
        }

        // The same seed gives the same string once ids are removed, and another seed gives a
        // different one.
        Assert.Equal(first, SavedUniverse(7));
        Assert.NotEqual(first, SavedUniverse(8));
    }

    [Fact]
    public void StartSettingsExploreLoadTheStaticSectorAndOpenTheStation()
    {
        Play.Start("seed=7", "preExplored");
        // With preExplored, every persistent is discovered and every nexus shows its line.
        Assert.All(GameManager.QuickSave().sectors.SelectMany(s => s.persistents), p => Assert.True(p.playerDiscovered));
        Assert.All(GameManager.QuickSave().sectors.SelectMany(s => s.persistents).OfType<WarpNexusData>(), n => Assert.True(n.showLine));

        Play.Start("loadCurrentSector");
        Assert.Contains((Planet[])Object.FindObjectsOfType(typeof(Planet)), p => p.name == "Tamsin");

        Play.Start("seed=7", "openStation");
        Play.Do("wait 30");
        // With openStation the game is in the STATION context after a short wait.
        Assert.Equal(GameManager.GameContext.STATION, GameManager.Context);
        Assert.Contains("opening station", Play.Log.ToString());
    }

    [Fact]
    public void FloodPlacementKeepsNodesApartAndOnlyDistantSectorsGetANexus()
    {
        Play.Start("seed=7");
        var generator = (BetaUniverseGenerator)GameWorld.UniverseGenerator;
        // The main branch is replaced by one node definition at distance 0, repeated 8 times.
        // Sectors are then generated with seed 1 into an empty GameData.
        generator.mainBranch = new SectorBranchDefinition
        {
            nodeDefinitions = new List<SectorNodeDefinition> { new SectorNodeDefinition { distance = 0, repeat = 8, sectorType = SectorType.MAIN_SEQUENCE } }
        };
        var data = new GameData();
        generator.GenerateSectors(1, data);

        // Nine distinct sector ids come out, all with uX from -1 to 1.
        Assert.Equal(9, data.sectors.Select(s => s.sectorId).Distinct().Count());
        Assert.All(data.sectors, s => Assert.InRange(SuperCoordinates.FromSectorId(s.sectorId).uX, -1, 1));
        Assert.NotEmpty(data.sectors.SelectMany(s => s.persistents).OfType<WarpNexusData>());
        foreach (SectorData sector in data.sectors)
        {
            SuperCoordinates here = SuperCoordinates.FromSectorId(sector.sectorId);
            foreach (WarpNexusData nexus in sector.persistents.OfType<WarpNexusData>())
            {
                // A nexus only joins sectors more than one apart in uX or uZ. From (0,0), a link
                // to (2,1) passes, but one to (1,1) would not.
                Assert.True(Mathf.Abs(nexus.destination.uX - here.uX) > 1 || Mathf.Abs(nexus.destination.uZ - here.uZ) > 1);
            }
        }
    }

    [Fact]
    public void EveryNebulaInASectorCountsInTheStartingVisibility()
    {
        Play.Start("seed=7");
        var generator = ((OrbitSectorGenerator[])Object.FindObjectsOfType(typeof(OrbitSectorGenerator))).First(g => g.name == "Main Sequence");
        // All 8 orbits are forced to be nebulae so the sector holds several of them. Random(2)
        // gives a fixed layout.
        generator.orbits = Enumerable.Repeat(OrbitType.NEBULA, 8).ToList();
        SectorData sector = generator.GenerateSector("u", new SectorNodePlacement(), new System.Random(2));
        var nebulae = sector.persistents.Where(d => d.prefabName == "Nebula").ToList();
        Assert.True(nebulae.Count > 1);
        var nebula = (Nebula)PersistentFactory.GetPrefab("Nebula");
        foreach (PersistentData data in sector.persistents.Where(d => PersistentFactory.GetPrefab(d.prefabName).GetComponent<Visible>() != null))
        {
            // The expected starting visibility is the prefab's baseVisibility plus each nebula's
            // modifier at the distance on the x-z plane, with y ignored.
            float expected = PersistentFactory.GetPrefab(data.prefabName).GetComponent<Visible>().baseVisibility
                + nebulae.Sum(n => nebula.GetModifierAt(Vector3.Distance(new Vector3(data.x, 0, data.z), new Vector3(n.x, 0, n.z))));
            Assert.Equal(expected, data.lastVisibility);
        }
    }

    [Fact]
    public void FiniteEntriesRunOut()
    {
        Play.Begin(1);
        var finite = new GameObject("Static").AddComponent<StaticSectorGenerator>();
        var sectors = new SecGenEntry
        {
            sectorFrequencies = new List<SectorFrequency>
            {
                new SectorFrequency { sector = finite, frequency = 2, finite = true },
                new SectorFrequency { sector = new GameObject("Orbit").AddComponent<OrbitSectorGenerator>(), frequency = 1 },
            }
        };
        // Init must run before any choice is made.
        sectors.Init();
        var random = new System.Random(1);
        // A finite entry's frequency acts as a count of uses: 50 draws pick it exactly twice, and
        // the unlimited entry takes every other draw.
        Assert.Equal(2, Enumerable.Range(0, 50).Count(_ => sectors.ChooseSecGen(random) == finite));

        var orbitals = new OrbitalGenEntry
        {
            orbitalFrequencies = new List<OrbitalFrequency>
            {
                new OrbitalFrequency { orbital = new GameObject("Nebula").AddComponent<ProceduralNebula>(), frequency = 1, finite = true },
                new OrbitalFrequency { frequency = 1 },
            }
        };
        orbitals.Init();
        // The second entry has no orbital, so it yields null. The finite nebula with frequency 1
        // is picked once in 50 draws, and after that only nulls come back. The same Random is
        // shared with the draws above.
        Assert.Equal(1, Enumerable.Range(0, 50).Count(_ => orbitals.ChooseOrbital(random) != null));
    }

    [Fact]
    public void AnomaliesFitPlanetsByEnvironmentLevelAndVacancy()
    {
        Play.Start("seed=7");
        PlanetAnomaly ruins = AnomalyManager.GetAnomaly("Ancient Ruins");
        PlanetAnomaly storm = AnomalyManager.GetAnomaly("Storm Signal");
        var terrestrial = (Planet)PersistentFactory.GetPrefab("Terrestrial Planet");
        var gasGiant = (Planet)PersistentFactory.GetPrefab("Gas Giant Planet");

        // Ancient Ruins fits a terrestrial planet at level 9. It does not fit a gas giant, or a
        // planet that already carries an anomaly.
        Assert.True(ruins.IsValidForPlanet(new PlanetData { level = 9 }, terrestrial));
        Assert.False(ruins.IsValidForPlanet(new PlanetData(), gasGiant));
        Assert.False(ruins.IsValidForPlanet(new PlanetData { anomaly = "Crystal Caves" }, terrestrial));
        // For Storm Signal on a gas giant, level 0 is rejected and level 1 is accepted.
        Assert.False(storm.IsValidForPlanet(new PlanetData { level = 0 }, gasGiant));
        Assert.True(storm.IsValidForPlanet(new PlanetData { level = 1 }, gasGiant));
    }
}
