/*
 * Nebula marker, tinted with the nebula's map colour and sized from its maximum range, whether it
 * is set up from a live nebula or from saved NebulaData.
 */
using Sirenix.OdinInspector;
using System;
using System.Linq;
using UnityEngine;

public class NebulaIcon : MapIcon {
    private Nebula nebula;

    public float mapCorrection = 1;

    public override PersistentObject Persistent {
        get {
            return base.Persistent;
        }
        set {
            // Casts to Nebula, so any other persistent type throws here before the base property
            // is set.
            nebula = (Nebula) value;
            InitFromPrefab(nebula, nebula.maxRange);
            base.Persistent = value;
        }
    }

    // avoid overriding Start, which is called from Object Factory afterwards
    public override void LoadFromData(SuperCoordinates sectorCoord, PersistentData data, PersistentObject prefab) {
        base.LoadFromData(sectorCoord, data, prefab);

        var nebula = (Nebula) prefab;
        var nebData = (NebulaData) data;
        InitFromPrefab(nebula, nebData.maxRange);
    }

    private void InitFromPrefab(Nebula nebula, float maxRange) {
        visual.GetComponent<Renderer>().material.SetColor("_TintColor", nebula.mapTint);

        // maxRange 1000 with mapCorrection 1 gives 2 · 1000 / 3000 ≈ 0.67. 3000 is the same factor
        // IsMapVisible uses between map and world distance.
        float range = 2 * maxRange * mapCorrection / 3000f;
        visual.transform.localScale = new Vector3(range, range, range);
    }
}
