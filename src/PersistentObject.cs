using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Base of everything saved with its sector: it round-trips through PersistentData, keeps a map
/// icon, and remembers once the player has seen it.
/// </summary>
public class PersistentObject : MonoBehaviour, ISaveable<PersistentData> {
    [Tooltip("Identifier for this object, should be unique in game")]
    public string persistentId;
    public string prefabName;
    public MapIcon mapIconPrefab;
    [Tooltip("Stays on the map once the player has discovered it")]
    public bool mapPermanent;

    /// <summary>
    /// Ids handed out so far for each sector and prefab.
    /// </summary>
    private static Dictionary<string, int> idCounts = new Dictionary<string, int>();

    private bool discovered;
    private Visible _visible;

    public MapIcon MapIcon { get; private set; }

    public bool IsMapPermanent {
        get { return mapPermanent; }
    }

    public bool HasPlayerDiscovered {
        get { return discovered; }
    }

    public virtual bool IsAlive {
        get { return true; }
    }

    public Vector3 Position {
        get { return transform.position; }
    }

    public Visible Visible {
        get {
            if (_visible == null) {
                _visible = GetComponent<Visible>();
            }
            return _visible;
        }
    }

    /// <summary>
    /// Live objects are in the player's sector, at their position.
    /// </summary>
    public SuperCoordinates SuperCoordinates {
        get {
            var coordinates = new SuperCoordinates(GameWorld.PlayerCoordinates);
            coordinates.localX = transform.position.x;
            coordinates.localZ = transform.position.z;
            return coordinates;
        }
    }

    /// <summary>
    /// Counts up for each sector and prefab, so "alpha:1,2/Warp Nexus/0" comes before ".../1".
    /// </summary>
    public static string GenerateID(string sectorId, string prefabName) {
        string key = sectorId + "/" + prefabName;
        int count;
        idCounts.TryGetValue(key, out count);
        idCounts[key] = count + 1;
        return key + "/" + count;
    }

    protected virtual void Start() {
        MapIcon = MapManager.RegisterPersistent(this);
    }

    protected virtual void Update() {
        if (Visible != null) {
            Visible.dynamicModifier = VisibilityManager.GetModifierAt(Position);

            if (!discovered && VisibilityManager.CanPlayerSee(Visible)) {
                discovered = true;
            }
        }
    }

    protected virtual void OnDestroy() {
        if (MapIcon != null) {
            MapIcon.PersistentDestroyed();
        }
    }

    /// <summary>
    /// The data type this object saves into.
    /// </summary>
    protected virtual PersistentData NewSaveData() {
        return new ObjectData();
    }

    /// <summary>
    /// Matching public fields are copied, and each component with a public Data property adds its
    /// data under its type name.
    /// </summary>
    public virtual PersistentData GetSaveData() {
        PersistentData data = NewSaveData();
        Reflect.CopyValuesAndStrings(this, data);
        data.name = name;

        Vector3 position = transform.position;
        data.x = position.x;
        data.y = position.y;
        data.z = position.z;
        data.rotation = transform.rotation;
        data.playerDiscovered = discovered;
        if (Visible != null) {
            data.lastVisibility = Visible.Visibility;
        }

        foreach (MonoBehaviour component in GetComponents<MonoBehaviour>()) {
            PropertyInfo property = component.GetType().GetProperty("Data");
            if (property != null) {
                data.componentData.Add(new ComponentData() {
                    componentType = component.GetType().Name,
                    data = property.GetValue(component)
                });
            }
        }

        return data;
    }

    public virtual void LoadFromData(PersistentData data) {
        Reflect.CopyValuesAndStrings(data, this);
        name = data.name;
        transform.position = new Vector3(data.x, data.y, data.z);
        transform.rotation = data.rotation;
        discovered = data.playerDiscovered;

        foreach (MonoBehaviour component in GetComponents<MonoBehaviour>()) {
            PropertyInfo property = component.GetType().GetProperty("Data");
            object componentData = property != null ? data.FindData(component.GetType().Name) : null;
            if (componentData != null) {
                property.SetValue(component, componentData);
            }
        }
    }
}
