/*
 * Star marker, tinted with the star's map colour at a fixed icon size.
 */
using UnityEngine;

public class StarIcon : MapIcon {
    private Star star;
    public float scale = 50f;

    public override PersistentObject Persistent {
        get {
            return star;
        }
        set {
            // A value that isn't a Star is logged and ignored, leaving the current star unchanged.
            if (value is Star) {
                star = (Star) value;

                InitFromPrefab(star);
            }
            else {
                Debug.LogError(value + " was not a star");
            }
        }
    }

    // avoid overriding Start, which is called from Object Factory afterwards
    public override void LoadFromData(SuperCoordinates sectorCoord, PersistentData data, PersistentObject prefab) {
        base.LoadFromData(sectorCoord, data, prefab);

        var star = (Star) prefab;
        InitFromPrefab(star);
    }

    private void InitFromPrefab(Star star) {
        // The default scale of 50 gives about 0.0167.
        float iconScale = scale / 3000f;
        visual.transform.localScale = new Vector3(iconScale, iconScale, iconScale);

        visual.GetComponent<Renderer>().material.SetColor("_TintColor", star.mapTint);
    }
}
