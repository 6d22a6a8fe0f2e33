using System.Collections.Generic;

/// <summary>
/// Placement info (node in tree)
/// </summary>
public class SectorNodePlacement
{
    /// <summary>
    /// The sectors the nexus connect to
    /// </summary>
    public List<SectorNodePlacement> connections = new List<SectorNodePlacement>();

    /// <summary>
    /// Coordinates of the sector
    /// </summary>
    public SectorCoordinates coordinates;

    /// <summary>
    /// Depth from the start sector
    /// </summary>
    public int depth;

    /// <summary>
    /// Generates the sector
    /// </summary>
    public SectorGenerator sectorGenerator;
}
