using System;

/// <summary>
/// One module of a saved ship: its prefab, axial hex coordinates and rotation in degrees.
/// </summary>
[Serializable]
public class ModuleData {
    public string prefabName;
    public int x;
    public int y;
    public float rotation;
}
