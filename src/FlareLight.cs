/*
 * Keeps the flare component's global scale proportional to the light's intensity relative to its
 * value at Start, so halving the intensity halves the flare scale.
 */
using UnityEngine;

public class FlareLight : MonoBehaviour {

    public Light sourceLight;
    ProFlare _flare;
    float scale;

    float startFlareScale;
    float startLightIntensity;

	void Start () {
        _flare = GetComponent<ProFlare>();
        startFlareScale = _flare.GlobalScale;

        startLightIntensity = sourceLight.intensity;

        scale = startFlareScale;
	}
	
	void Update () {
        scale = (sourceLight.intensity / startLightIntensity) * startFlareScale;
        _flare.GlobalScale = scale;
	}
}
