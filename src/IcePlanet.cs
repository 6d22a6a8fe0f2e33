/*
 * A DiamondSquarePlanet subclass that adds nothing beyond an empty constructor.
 */
using UnityEngine;

public class IcePlanet : DiamondSquarePlanet
{
	#region Actions And Events

	public IcePlanet()
	{
	}

	#endregion
}
