/*
 * A persistent star with a map tint, saving through a fresh StarData instance.
 */
using UnityEngine;

public class Star : PersistentObject {
    public Color mapTint = Color.white;

    protected override PersistentData NewSaveData() {
        return new StarData();
    }
}
