/*
 * A DiamondSquarePlanet subclass that adds nothing beyond an empty constructor.
 */
using UnityEngine;

public class TerrestrialPlanet : DiamondSquarePlanet
{
	#region Actions And Events

	public TerrestrialPlanet()
	{
	}

	#endregion
}
