/*
 * Turns damage particle effects on or off from a health ratio: each DamageEffect emits only while
 * the ratio is at or below its minHealth. Awake caches the emission modules in damageEffects
 * order, and the HealthRatio setter walks both lists by their shared index.
 */
using System.Collections.Generic;
using UnityEngine;

public class BurnEffect : MonoBehaviour {

    public List<DamageEffect> damageEffects;
    private ParticleSystem.EmissionModule[] emissions;
    private float _ratio;

    public float HealthRatio {
        set {
            if (_ratio != value) {

                for (int i = 0; i < damageEffects.Count; i++) {
                    DamageEffect effect = damageEffects[i];
                    ParticleSystem.EmissionModule emission = emissions[i];
                    if (value > effect.minHealth) {
                        emission.enabled = false;
                    } else {
                        emission.enabled = true;
                    }
                }
                _ratio = value;
            }
        }
    }


    void Awake() {
        emissions = new ParticleSystem.EmissionModule[damageEffects.Count];

        for (int i = 0; i < damageEffects.Count; i++) {
            emissions[i] = damageEffects[i].particleSystem.emission;
        }

    }
}
