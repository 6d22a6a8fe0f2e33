/*
 * Maps SectorType and OrbitType values to weighted random pickers built from serialized lists. The
 * static Choose methods run Init lazily on the singleton the first time they are called. They
 * return null for a type that has no entry. Each entry wraps a WeightedSelector and a reverse
 * lookup back to its frequency record, which is used to use up finite frequencies after each pick.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Controls procedural rules and parameters for the scene
/// </summary>
public class ProceduralManager : Manager<ProceduralManager>
{
    public List<SecGenEntry> sectorGenerators;
    public List<OrbitalGenEntry> orbitalGenerators;

    /// <summary>
    /// Built in Init; null until then, which the Choose methods use to trigger the lazy Init.
    /// </summary>
    private Dictionary<SectorType, SecGenEntry> secGenLookUp;
    private Dictionary<OrbitType, OrbitalGenEntry> orbGenLookUp;

    public static SectorGenerator ChooseSecGen(SectorType type, System.Random random)
    {
        if (Instance.secGenLookUp == null)
        {
            Instance.Init();
        }

        // A type with no configured entry yields null rather than throwing.
        if (Instance.secGenLookUp.ContainsKey(type))
        {
            SecGenEntry entry = Instance.secGenLookUp[type];
            SectorGenerator sectorGenerator = entry.ChooseSecGen(random);
            return sectorGenerator;
        }

        return null;
    }

    public static ProceduralOrbital ChooseOrbital(OrbitType type, System.Random random)
    {
        if (Instance.orbGenLookUp == null)
        {
            Instance.Init();
        }

        if (Instance.orbGenLookUp.ContainsKey(type))
        {
            OrbitalGenEntry entry = Instance.orbGenLookUp[type];
            return entry.ChooseOrbital(random);
        }

        return null;
    }

    public override void Init()
    {
        base.Init();

        //Sector looks up table
        secGenLookUp = new Dictionary<SectorType, SecGenEntry>();
        // When a type appears more than once, the first entry wins. Later duplicates are warned
        // about and are never initialised.
        foreach (SecGenEntry secGenEntry in sectorGenerators)
        {
            if (secGenLookUp.ContainsKey(secGenEntry.sectorType))
            {
                Debug.LogWarning("Duplicate key for " + secGenEntry.sectorType);
                continue;
            }
            
            secGenEntry.Init();
            secGenLookUp[secGenEntry.sectorType] = secGenEntry;
        }

        //Orbital looks up table
        orbGenLookUp = new Dictionary<OrbitType, OrbitalGenEntry>();
        foreach (OrbitalGenEntry orbGenEntry in orbitalGenerators)
        {
            if (orbGenLookUp.ContainsKey(orbGenEntry.orbitType))
            {
                Debug.LogWarning("Dubplicate key for " + orbGenEntry.orbitType);
                continue;
            }
            orbGenEntry.Init();
            orbGenLookUp[orbGenEntry.orbitType] = orbGenEntry;
        }
    }
}

/// <summary>
/// One sector type's weighted set of generators. Init must run before ChooseSecGen.
/// </summary>
[System.Serializable]
public class SecGenEntry
{
    /// <summary>
    /// Type of sector
    /// </summary>
    public SectorType sectorType;

    /// <summary>
    /// The chances of the sector type occuring
    /// </summary>
    public List<SectorFrequency> sectorFrequencies;

    private WeightedSelector<SectorGenerator> selector;

    /// <summary>
    /// Maps a chosen generator back to its frequency record so that finite frequencies can be used
    /// up.
    /// </summary>
    private Dictionary<SectorGenerator, SectorFrequency> reverseLookUp;

    public void Init()
    {
        selector = new WeightedSelector<SectorGenerator>();
        reverseLookUp = new Dictionary<SectorGenerator, SectorFrequency>();

        foreach (SectorFrequency sectorFrequency in sectorFrequencies)
        {
            // Entries with no sector are dropped with a warning, not given a default weight as
            // orbitals are.
            if (sectorFrequency.sector == null)
            {
                Debug.LogWarning("SectorFrequency should not have a null sector, use a default");
                continue;
            }
            
            selector[sectorFrequency.sector] = sectorFrequency.frequency;
            reverseLookUp[sectorFrequency.sector] = sectorFrequency;
        }
    }

    /// <returns> A Sector Generator. Could be null. </returns>
    public SectorGenerator ChooseSecGen(System.Random random)
    {
        // The roll is in [0, 1) and comes from the caller's seeded Random, so the choices can be
        // repeated for a given seed.
        double roll = random.NextDouble();
        SectorGenerator generator = selector.ChooseElement(roll);

        if (generator != null)
        {
            SectorFrequency frequency = reverseLookUp[generator];
            // For finite entries with weight left, each pick removes one unit from both the
            // selector weight and the frequency record, so a count of 2 allows two weighted picks.
            if (frequency.finite && selector[generator] > 0)
            {
                selector[generator]--;
                frequency.frequency--;
            }
        }

        return generator;
    }
}

/// <summary>
/// One orbit type's weighted set of orbitals. Init must run before ChooseOrbital.
/// </summary>
[System.Serializable]
public class OrbitalGenEntry
{
    /// <summary>
    /// Type of orbital
    /// </summary>
    public OrbitType orbitType;

    /// <summary>
    /// The chances of the orbital type occuring
    /// </summary>
    public List<OrbitalFrequency> orbitalFrequencies;

    /// <summary>
    /// Handles weighted random
    /// </summary>
    private WeightedSelector<ProceduralOrbital> selector;

    /// <summary>
    /// Lookup for frequency details (finite)
    /// </summary>
    private Dictionary<ProceduralOrbital, OrbitalFrequency> reverseLookUp;

    public void Init()
    {
        selector = new WeightedSelector<ProceduralOrbital>();
        reverseLookUp = new Dictionary<ProceduralOrbital, OrbitalFrequency>();

        foreach (OrbitalFrequency orbitalFrequency in orbitalFrequencies)
        {
            // An entry with no orbital sets the selector's default frequency instead of adding an
            // element.
            if (orbitalFrequency.orbital == null)
            {
                //Set up default spawn rate
                selector.SetDefaultFrequency(orbitalFrequency.frequency);
                continue;
            }

            selector[orbitalFrequency.orbital] = orbitalFrequency.frequency;
            reverseLookUp[orbitalFrequency.orbital] = orbitalFrequency;
        }
    }

    /// <returns> A Procedural Orbital. Could be null. </returns>
    public ProceduralOrbital ChooseOrbital(System.Random random)
    {
        double roll = random.NextDouble();
        ProceduralOrbital generator = selector.ChooseElement(roll);

        if (generator != null)
        {
            // Only the selector weight is reduced here. Unlike the sector version, the
            // OrbitalFrequency record keeps its value.
            if (reverseLookUp[generator].finite && selector[generator] > 0)
            {
                selector[generator]--;
            }
        }

        return generator;
    }
}
