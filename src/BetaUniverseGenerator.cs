/*
 * Lays out a universe's sectors as a tree of branches that starts at the origin, then generates
 * each sector's data and hands out anomalies to planets. GenerateSectors creates one System.Random
 * from the seed and uses it for every random draw that follows. PlaceBranch places each node of a
 * branch as an offset from the node before it, links neighbours both ways, and places sub-branches
 * only after the whole trunk is down. Each placement is stored in sectorPlacements by cell, and
 * FloodFindPlacement reads that map to move a node onto a free neighbouring cell.
 * GenerateAnomalies runs last because it reads the planets out of the sectors already added to
 * gameData.
 */
using Newtonsoft.Json;
using Sirenix.Serialization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = System.Random;

public class BetaUniverseGenerator : UniverseGenerator {
    /// <summary>
    /// Predicate that FloodFindPlacement uses to accept a candidate cell.
    /// </summary>
    public delegate bool CoordinateTest(SectorCoordinates coord);

    /// <summary>
    /// Heading in degrees for the main branch; each node definition then adds its angleDelta to it.
    /// </summary>
    public float startAngle;

    public SectorBranchDefinition mainBranch;

    /// <summary>
    /// One placement per occupied cell, rebuilt on every GenerateSectors call. A second node
    /// written to the same cell replaces the first.
    /// </summary>
    private Dictionary<SectorCoordinates, SectorNodePlacement> sectorPlacements;

    private Random random;

    public override void GenerateSectors(int seed, GameData gameData) {
        random = new Random(seed);

        sectorPlacements = new Dictionary<SectorCoordinates, SectorNodePlacement>();

        // The main branch starts at the origin with no parent, so its first node gets depth 0.
        PlaceBranch(mainBranch, startAngle, null);

        // One sector is generated per placed cell, so nodes that were overwritten produce no
        // sector.
        foreach (var key in sectorPlacements.Keys) {
            var entry = sectorPlacements[key];
            var data = entry.sectorGenerator.GenerateSector(universe, entry, random);

            gameData.sectors.Add(data);
        }

        GenerateAnomalies(gameData);
    }

    /// <summary>
    /// Each node is placed relative to center, which starts at the parent's cell (or the origin)
    /// and then follows the nodes just placed. The angle builds up across every node definition in
    /// the branch.
    /// </summary>
    private void PlaceBranch(SectorBranchDefinition branch, float angle = 0f, SectorNodePlacement previous = null) {
        Vector2 center = Vector2.zero;
        if (previous != null) {
            center = new Vector2(previous.coordinates.x, previous.coordinates.y);
        }

        int depth = 0;
        if (previous != null) {
            depth = previous.depth + 1;
        }

        var subBranches = new List<SubBranch>();

        foreach (var nodeDef in branch.nodeDefinitions) {
            // The loop runs repeat + 1 times, so a repeat of 0 still places one node.
            for (int i = 0; i <= nodeDef.repeat; i++) {
                // Distance grows geometrically with the repeat index: distance 10 and growth 1.5
                // give 10, 15 and 22.5 for i = 0, 1 and 2.
                float distance = nodeDef.distance * Mathf.Pow(nodeDef.distanceGrowth, i);
                angle += nodeDef.angleDelta;

                float rad = Mathf.Deg2Rad * angle;

                // Polar step from the current center: an angle of 90 and a distance of 10 from
                // (0,0) give about (0,10).
                Vector2 move = new Vector2(center.x + Mathf.Cos(rad) * distance, center.y + Mathf.Sin(rad) * distance);

                // random shift
                float randomRad = (float) random.NextDouble() * Mathf.PI * 2;
                // Jitter goes in a random direction, by up to placementVariance.
                float rangedDistance = (float) random.NextDouble() * nodeDef.placementVariance;

                move.x += Mathf.Cos(randomRad) * rangedDistance;
                move.y += Mathf.Sin(randomRad) * rangedDistance;
                // The next node is measured from the jittered point, so jitter builds up along the
                // branch.
                center = move;

                var coord = new SectorCoordinates(move);
                // If no free cell turns up within 20 expansions, the occupied start cell comes
                // back and PlaceNode overwrites that entry.
                coord = FloodFindPlacement(coord, EmptyCoordinateTest, 20);

                // Chaining previous links each node to the one placed just before it. The first
                // node of a sub-branch links to its parent node.
                previous = PlaceNode(nodeDef, previous, coord);
                // Depth counts nodes from the root. A sub-branch's first node gets its parent's
                // depth plus 1.
                previous.depth = depth;

                // sub branch
                if (nodeDef.branches != null) {
                    foreach (var subBranch in nodeDef.branches) {
                        // Saves the heading at this node so the sub-branch continues from the
                        // trunk's direction at that point.
                        subBranches.Add(new SubBranch(subBranch, previous, angle));
                    }
                }

                depth++;
            }
        }

        // Branches after main trunk build
        foreach (var sub in subBranches) {
            // Sub-branches go in only after every trunk node has claimed its cell. Each one
            // recurses fully before the next starts.
            PlaceBranch(sub.branch, sub.angle, sub.previous);
        }
    }

    /// <summary>
    /// Builds a placement, picks a sector generator for the node's type and records it by cell. The
    /// connection to the previous node goes both ways.
    /// </summary>
    private SectorNodePlacement PlaceNode(SectorNodeDefinition nodeDef, SectorNodePlacement previous, SectorCoordinates coord) {
        var nodePlacement = new SectorNodePlacement();
        nodePlacement.coordinates = coord;
        nodePlacement.sectorGenerator = ProceduralManager.ChooseSecGen(nodeDef.sectorType, random);

        // The indexer replaces any placement already at this cell.
        sectorPlacements[coord] = nodePlacement;

        if (previous != null) {
            nodePlacement.connections.Add(previous);
            previous.connections.Add(nodePlacement);
        }

        return nodePlacement;
    }

    /// <summary>
    /// A cell counts as free only when no placement is stored there.
    /// </summary>
    private bool EmptyCoordinateTest(SectorCoordinates coord) {
        if (sectorPlacements.ContainsKey(coord)) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the eight cells around coord, without coord itself.
    /// </summary>
    private ICollection<SectorCoordinates> GetNeighbors(SectorCoordinates coord) {
        var neighbors = new List<SectorCoordinates>();

        neighbors.Add(new SectorCoordinates(coord.x - 1, coord.y - 1));
        neighbors.Add(new SectorCoordinates(coord.x, coord.y - 1));
        neighbors.Add(new SectorCoordinates(coord.x + 1, coord.y - 1));

        neighbors.Add(new SectorCoordinates(coord.x - 1, coord.y));
        // don't add self 
        neighbors.Add(new SectorCoordinates(coord.x + 1, coord.y));

        neighbors.Add(new SectorCoordinates(coord.x - 1, coord.y + 1));
        neighbors.Add(new SectorCoordinates(coord.x, coord.y + 1));
        neighbors.Add(new SectorCoordinates(coord.x + 1, coord.y + 1));

        return neighbors;
    }

    /// <summary>
    /// Prevents placing nodes ontop of one another
    /// </summary>
    private SectorCoordinates FloodFindPlacement(SectorCoordinates start, CoordinateTest coordTest, int maxSearch = 20) {
        // Breadth-first search outward from start. The first neighbour that passes the test is
        // returned.
        if (coordTest(start)) {
            return start;
        }

        var queue = new Queue<SectorCoordinates>();
        var considered = new HashSet<SectorCoordinates>();

        queue.Enqueue(start);

        // depth counts dequeued cells, not rings: 20 expansions cover the 8 cells of the first
        // ring plus part of the second.
        for (int depth = 0; ((queue.Count > 0) && (depth < maxSearch)); depth++) {
            var coord = queue.Dequeue();
            foreach (var neighbor in GetNeighbors(coord)) {
                if (!considered.Contains(neighbor)) {
                    if (coordTest(neighbor)) {
                        return neighbor;
                    }
                    else {
                        considered.Add(neighbor);
                        queue.Enqueue(neighbor);
                    }
                }
            }
        }

        Debug.Log("Max search exceeded");
        // The fallback returns the occupied start cell, which PlaceNode then overwrites.
        return start;
    }

    /// <summary>
    /// Each anomaly adds minOccurrences copies to the required pool and maxOccurrences −
    /// minOccurrences copies to the extra pool: min 1 and max 3 give one required copy and two
    /// extras. Both pools are shuffled, and the extras go after the required ones so the required
    /// copies get the first pick of planets.
    /// </summary>
    private void GenerateAnomalies(GameData gameData) {
        var anomalies = new List<PlanetAnomaly>();
        var extraAnomalies = new List<PlanetAnomaly>();

        // get all anomalies from prefabs
        foreach (var anomaly in AnomalyManager.Anomalies) {
            for (int i = 0; i < anomaly.minOccurrences; i++) {
                anomalies.Add(anomaly);
            }

            if (anomaly.maxOccurrences > anomaly.minOccurrences) {
                for (int i = 0; i < anomaly.maxOccurrences - anomaly.minOccurrences; i++) {
                    extraAnomalies.Add(anomaly);
                }
            }
        }

        // shuffle
        Shuffle<PlanetAnomaly>(anomalies, random);
        Shuffle<PlanetAnomaly>(extraAnomalies, random);

        // Add shuffled extras to back of list
        anomalies.AddRange(extraAnomalies);

        // get planets
        var planets = new List<PlanetData>();
        // Collects every PlanetData from every generated sector.
        foreach (var sectorData in gameData.sectors) {
            foreach (var persData in sectorData.persistents) {
                if (persData is PlanetData) {
                    planets.Add((PlanetData) persData);
                }
            }
        }

        Shuffle<PlanetData>(planets, random);

        Debug.Log("Anomalies: " + anomalies.Count + ", Planets: " + planets.Count);

        // Walk
        foreach (var anomaly in anomalies) {
            bool found = false;
            for (int i = 0; i < planets.Count; i++) {
                var planetData = planets[i];
                var prefab = (Planet) PersistentFactory.GetPrefab(planetData.prefabName);
                if (anomaly.IsValidForPlanet(planetData, prefab)) {
                    planetData.anomaly = anomaly.name;

                    planets.RemoveAt(i);
                    found = true;
                    break;
                }
            }

            if (!found) {
                Debug.Log("Failed to find planet for " + anomaly);
                // this just means there wasn't a single valid planet to place the anomaly
            }
        }
    }
}

/// <summary>
/// Holds a sub-branch until the parent trunk is finished: its definition, the node it hangs from,
/// and the heading at that node.
/// </summary>
public struct SubBranch {
    public SectorBranchDefinition branch;
    public SectorNodePlacement previous;
    public float angle;

    public SubBranch(SectorBranchDefinition branch, SectorNodePlacement previous, float angle) {
        this.branch = branch;
        this.previous = previous;
        this.angle = angle;
    }
}
