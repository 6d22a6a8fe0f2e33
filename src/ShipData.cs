/*
 * Ship save data, extending the persistent base with a list of module data.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ShipData : PersistentData {
    public List<ModuleData> modules = new List<ModuleData>();
}
