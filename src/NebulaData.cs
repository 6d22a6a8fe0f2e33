/*
 * Save data for a nebula, adding only a maximum range to the persistent base.
 */
using System;

[Serializable]
public class NebulaData : PersistentData {
    public float maxRange;
}
