/*
 * Serializable base for saved objects, holding identity, prefab name, position as separate x, y, z
 * plus rotation, and payloads keyed by a component type string. FindData returns the first payload
 * whose type matches, or null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public abstract class PersistentData
{
	[Tooltip("Identifier for this object, should be unique in game")]
	public string persistentId;
	public string name;
	public string prefabName;
	public float lastVisibility;
	
	// Quick access to position and rotation
	public float x;
	public float y;
	public float z;
	public Quaternion rotation;

	// Always discovered data we dont want to continuously generate
	public bool playerDiscovered = false;

	public List<ComponentData> componentData = new List<ComponentData>();

	protected PersistentData()
	{
		
	}

	public object FindData(string componentType)
	{
		if (componentData != null)
		{
			foreach (ComponentData data in componentData)
			{
				// Matching is exact string equality, and later entries with the same type are
				// never reached.
				if (data.componentType == componentType)
				{
					return data.data;
				}
			}
		}

		return null;
	}
}

[Serializable]
public class ComponentData
{
	public string componentType;
	public object data;
}
