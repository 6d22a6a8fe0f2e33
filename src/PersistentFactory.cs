using UnityEngine;

/// <summary>
/// Makes the persistent objects of the world by prefab name.
/// </summary>
public class PersistentFactory : PrefabFactory {
    private static PersistentFactory instance;

    /// <summary>
    /// The prefab's PersistentObject, or null when no prefab has that name.
    /// </summary>
    public static PersistentObject GetPrefab(string prefabName) {
        if (instance == null) {
            instance = FindObjectOfType<PersistentFactory>();
        }

        foreach (GameObject prefab in instance.prefabs) {
            if (prefab.name == prefabName) {
                return prefab.GetComponent<PersistentObject>();
            }
        }

        return null;
    }
}
