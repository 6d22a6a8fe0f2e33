using System;

/// <summary>
/// Save data of a persistent object that keeps nothing beyond the common fields.
/// </summary>
[Serializable]
public class ObjectData : PersistentData {
}
