using System;

[Serializable]
public class WarpNexusData : PersistentData {
    /// <summary>
    /// The arrival point in the connected sector.
    /// </summary>
    public SuperCoordinates destination;
    public bool showLine;
}
