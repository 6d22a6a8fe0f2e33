/*
 * Builds a sector's save data. It first adds warp nexus objects for distant connections, then
 * places a core, an optional starfield on the core, and one orbital per configured OrbitType at
 * growing radii. Orbit angles start toward the first connection and step toward the second. Radii
 * that would land near a nexus are skipped. After all objects are added, starting visibilities are
 * computed.
 */
using UnityEngine;
using System.Collections.Generic;

public class OrbitSectorGenerator : SectorGenerator
{
    public ProceduralCore core;

    public PersistentObject starfield;

    public List<OrbitType> orbits;

    public float orbitPadding = 50;

    public override SectorData GenerateSector(string universe,
        SectorNodePlacement placement,
        System.Random random)
    {
        SectorData sectorData = new SectorData();
        sectorData.sectorId = GameSector.GetSectorId(universe,
            placement.coordinates.x,
            placement.coordinates.y);
        // Nexus data must exist before the loop below, because the orbit radii are checked against
        // these positions.
        AddNexusConnections(sectorData, placement);

        //Position of all warp nexus
        List<Vector3> nexusPositions = new List<Vector3>();
        foreach (PersistentData persistent in sectorData.persistents)
        {
            if (persistent is WarpNexusData)
            {
                nexusPositions.Add(new Vector3(persistent.x, 0, persistent.z));
            }
        }

        //Calculate relative starting angle
        float currentOrbitAngle = 0;
        // Orbitals start out facing the first connected sector. With no connections, a random
        // angle in [0, 2π) is used.
        if (placement.connections.Count > 0)
        {
            currentOrbitAngle = RelativePlacementAngle(placement, placement.connections[0]);
        }
        else
        {
            currentOrbitAngle = (float)(random.NextDouble() * Mathf.PI * 2);
        }

        //Calculate the angle delta between in coming nexus
        float orbitAngleDelta = 0;
        if (placement.connections.Count > 1)
        {
            float angleDelta = Mathf.DeltaAngle(
                currentOrbitAngle * Mathf.Rad2Deg,
                RelativePlacementAngle(placement, placement.connections[1]) * Mathf.Rad2Deg) * Mathf.Deg2Rad;
            // Splits the signed shortest turn between the first two connections into orbits.Count
            // + 1 steps. Example: a 90° gap with 2 orbits gives steps of 30°.
            orbitAngleDelta = angleDelta / (orbits.Count + 1);
        }

        //Generate core
        float radius = 0;
        // The first orbital is offset one step from the first connection, so the orbitals sit
        // between the two connections rather than on them.
        currentOrbitAngle = currentOrbitAngle + orbitAngleDelta;
        if (core != null)
        {
            PersistentData coreData = core.GenerateCore(placement, sectorData.sectorId, random);
            sectorData.persistents.Add(coreData);

            //Starfield
            if (starfield != null)
            {
                //Generate starfield
                PersistentData starfieldData = starfield.GetSaveData();
                starfieldData.x = coreData.x;
                starfieldData.z = coreData.z;
                sectorData.persistents.Add(starfieldData);
            }

            Vector3 corePosition = new Vector3(coreData.x, 0, coreData.z);

            //Add core size to the center
            radius += 100;

            // Radius starts at 100 for the core. Each orbit adds orbitPadding, and a placed
            // orbital also adds its OrbitWidth. With padding 50, the first orbit is at 150, and
            // after a planet of width 90 the next is at 290.
            foreach (OrbitType orbit in orbits)
            {
                //Pick an orbit
                radius += orbitPadding;
                // A skipped orbit still uses up its padding in radius, but the continue bypasses
                // the angle step at the end of the loop.
                if (IsNexusAtCoreDistance(nexusPositions, corePosition, radius))
                {
                    continue;
                }

                // ChooseOrbital can return null, for example when the type has no entry, so this
                // orbit gets nothing but still advances the angle.
                ProceduralOrbital generatorPrefab = ProceduralManager.ChooseOrbital(orbit, random);
                
                if (generatorPrefab != null)
                {
                    // The angle is spread around the current direction with a standard deviation
                    // of 0.75 radians.
                    float angle = UniverseGenerator.NormalDistribution(currentOrbitAngle, 0.75f, random);
                    PersistentData orbitalData = generatorPrefab.GenerateOrbit(coreData,
                        angle, radius, placement.depth, random);
                    orbitalData.persistentId = PersistentObject.GenerateID(sectorData.sectorId,
                        orbitalData.prefabName);
                    radius += generatorPrefab.OrbitWidth;
                    sectorData.persistents.Add(orbitalData);
                }

                currentOrbitAngle = currentOrbitAngle + orbitAngleDelta;
            }
        }

        // Must run last, because it reads every persistent added above.
        CalculateStartingVisibilities(sectorData);

        return sectorData;
    }

    /// <summary>
    /// Checks whether any nexus lies close to the given orbit distance from the core
    /// </summary>
    private bool IsNexusAtCoreDistance(List<Vector3> nexusPositions, Vector3 corePos, float orbitDistance)
    {
        foreach (Vector3 nexusPos in nexusPositions)
        {
            // The orbit counts as blocked when it lies within 100 units of a nexus's distance from
            // the core. A nexus 1000 units out blocks radii from 900 to 1100, with both ends
            // excluded.
            if (Mathf.Abs(orbitDistance - Vector3.Distance(nexusPos, corePos)) < 100)
            {
                return true;
            }
        }
        return false;
    }

    private float RelativePlacementAngle(SectorNodePlacement start, SectorNodePlacement end)
    {
        float x = end.coordinates.x - start.coordinates.x;
        float z = end.coordinates.y - start.coordinates.y;
        // Coordinate y is used as world z. The result is in radians, between -π and π.
        float angle = Mathf.Atan2(z, x);
        return angle;
    }
}
