/*
 * Serializable record of one sector: its id and its objects' persistent data.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SectorData {
    public string sectorId;
    public List<PersistentData> persistents = new List<PersistentData>();
}
