/*
 * Saved planet state: generation seed, scale, spin, level, anomaly string and scan/survey flags.
 */
using System;
using UnityEngine;

[Serializable]
public class PlanetData : PersistentData
{
	public int seed;
	public float scale;
	public float rotationPeriod;
	public int level;
	public string anomaly;
	public bool scanned;
	public bool surveyed;
}
