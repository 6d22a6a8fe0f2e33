/*
 * Serializable record of a named discovery, its multi-line description and research points.
 */
using System;
using UnityEngine;

[Serializable]
public class Discovery {
    public string discoveryName;

    [TextArea(3, 8)]
    public string description;

    public int researchPoints;
}
