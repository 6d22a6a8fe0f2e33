using UnityEngine;

/// <summary>
/// A cloud that hides what lies inside it: within maxRange, visibility drops by its modifier.
/// </summary>
public class Nebula : PersistentObject, IVisibilityModifier {
    public float maxRange = 1000;
    public Color mapTint = Color.white;
    [Tooltip("Visibility added to whatever lies within maxRange")]
    public float visibilityModifier = -2;

    public PersistentObject Persistent {
        get { return this; }
    }

    public float GetModifierAt(float distance) {
        return distance < maxRange ? visibilityModifier : 0;
    }

    protected override void Start() {
        base.Start();
        VisibilityManager.RegisterModifier(this);
    }

    protected override PersistentData NewSaveData() {
        return new NebulaData();
    }
}
