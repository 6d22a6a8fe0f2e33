using UnityEngine;
using Sirenix.OdinInspector;

// Singleton that exists only once in the gameobject hierarchy
public abstract class Manager<T> : SerializedMonoBehaviour where T : Component {
    private static T _instance;

    // Boolean representing whether or not this manager exists
    public static bool Exists {
        // Searches the whole scene on every call, so avoid calling it each frame.
        get {
            // Slightly hacky way of testing for existence
            T[] results = FindObjectsOfType(typeof(T)) as T[];
            if (results.Length > 0) {
                return true;
            }
            return false;
        }
    }

    // awake and OnEnabled are already defined in Monobehaviour
    // so we use init instead
    public virtual void Init(){

    }

    public static T Instance {
        get {
            // Caches the first object found; if none is found it stays null and the search runs
            // again on the next access.
            if(_instance == null) {
                T[] results = FindObjectsOfType(typeof(T)) as T[];
                if(results.Length != 1) {
                    Debug.LogWarning("Expected exactly one " + typeof(T).Name + " in scene, found " + results.Length);
                }
                if(results.Length > 0) {
                    _instance = results[0];
                }
            }
            return _instance;
        }
    }
}
