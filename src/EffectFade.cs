/*
 * Fades out a spawned effect over duration seconds. Start stops its child particle systems and
 * records the first child light's intensity, and Update scales that light toward zero, destroying
 * the object once elapsed reaches duration.
 */
using UnityEngine;

public class EffectFade : MonoBehaviour {

    public float duration = 1;

    float elapsed;
    Light _light;

    float intensity;

	void Start () {


        _light = GetComponentInChildren<Light>();
        if(_light != null) {
            intensity = _light.intensity;
        }

        // Stop all those damn particle systems!
        var particleSystems = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particleSystem in particleSystems) {
            particleSystem.Stop();
        }

	}
	
	void Update () {
		if(elapsed < duration) {
            elapsed += Time.deltaTime;
        } else {
            Destroy(gameObject);
        }

        float fade = Mathf.Clamp(1 - (elapsed / duration), 0, 1);

        if(_light != null) {
            _light.intensity = intensity * fade;
        }
	}
}
