using System;
using UnityEngine;

public class GasGiantPlanet : Planet
{
	public Gradient upperAtmosphere;
	public Gradient lowerAtmosphere;

	#region Variables

	private Material localPlanetMaterial;

	#endregion

	#region Actions And Events

	public GasGiantPlanet()
	{
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// The same seed always yields the same offsets and tints, because all four draws come from one
	/// System.Random in a fixed order; reordering the draws changes every existing planet's look.
	/// </summary>
	public override void GenerateFromSeed(int seed)
	{
		// Grab the renderer from the planet.
		Renderer planetRenderer = visual.GetComponent<Renderer>();

		// Create a new material for this planet that we can mess with.
		localPlanetMaterial = new Material(planetRenderer.sharedMaterial);

		// Get a random object
		System.Random random = new System.Random(seed);

		// Create a random Texture Offset, in most cases just randomize X
		Vector2 randomTextureOffset1 = new Vector2((float) random.NextDouble(), 0.0f);
		// Only X is randomized, so the bands slide sideways but never shift vertically.
		Vector2 randomTextureOffset2 = new Vector2((float) random.NextDouble(), 0.0f);

		// Set the random Texture Offset.
		localPlanetMaterial.SetTextureOffset("_LowTexture", randomTextureOffset1);
		localPlanetMaterial.SetTextureOffset("_HighTexture", randomTextureOffset2);

		// Set a random tint for the upper atmosphere
		Color upperAtmosphereColor = upperAtmosphere.Evaluate((float) random.NextDouble());
		localPlanetMaterial.SetColor("_HighTint", upperAtmosphereColor);

		// Set a random tint for the lower atmosphere
		Color lowerAtmosphereColor = lowerAtmosphere.Evaluate((float) random.NextDouble());
		localPlanetMaterial.SetColor("_LowTint", lowerAtmosphereColor);

		// Set the shared material of this planet to be our local material, which has the new texture offset.
		planetRenderer.sharedMaterial = localPlanetMaterial;
	}

	#endregion
}
