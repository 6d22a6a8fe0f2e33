using UnityEngine;

/// <summary>
/// A planet whose surface is a diamond-square height map, tinted from a gradient.
/// </summary>
public class DiamondSquarePlanet : Planet {
    [Tooltip("The height map is 2^textureScale + 1 pixels a side")]
    public int textureScale = 6;
    public Gradient surfaceTint = new Gradient();

    /// <summary>
    /// The same seed gives the same height map and tint, drawn from one System.Random in this order.
    /// </summary>
    public override void GenerateFromSeed(int seed) {
        System.Random random = new System.Random(seed);
        Material material = visual.GetComponent<Renderer>().material;

        material.SetTexture("_HeightMap", DiamondSquare.CreateTexture(textureScale, random));
        material.SetColor("_Tint", surfaceTint.Evaluate((float) random.NextDouble()));
    }
}
