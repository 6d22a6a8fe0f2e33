using System;

/// <summary>
/// Which object an orbiting object circles, and where on its orbit it sits.
/// </summary>
[Serializable]
public class OrbitData {
    public string orbittedId;
    public float angle;
    public float distance;
}
