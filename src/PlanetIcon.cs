/*
 * Planet marker, sized from the planet's scale and tinted with its map colour, from either a live
 * planet or saved PlanetData.
 */
using Sirenix.OdinInspector;
using System;
using System.Linq;
using UnityEngine;

public class PlanetIcon : MapIcon {
    private Planet planet;
    
    public float scaleCorrection = 1.1f;

    public override PersistentObject Persistent {
        get {
            return planet;
        }
        set {
            // The setter stores only the cast field, and the getter returns it to the base class.
            planet = (Planet) value;

            InitFromPrefab(planet, planet.Scale);
        }
    }

    // avoid overriding Start, which is called from Object Factory afterwards
    public override void LoadFromData(SuperCoordinates sectorCoord, PersistentData data, PersistentObject prefab) {
        base.LoadFromData(sectorCoord, data, prefab);

        var planet = (Planet) prefab;
        var planetData = (PlanetData) data;
        InitFromPrefab(planet, planetData.scale);
    }

    private void InitFromPrefab(Planet planet, float scale) {
        // A scale of 3000 with the default correction of 1.1 gives 1.1.
        float planetScale = scaleCorrection * scale / 3000f;
        visual.transform.localScale = new Vector3(planetScale, planetScale, planetScale);

        Color tint = planet.mapTint;
        // Starts the tint at the current fade alpha, which MapIcon.Update then moves each frame.
        tint.a = alpha;
        visual.material.SetColor("_TintColor", tint);
    }
}
