/*
 * Serializable pair of a minimum health value and a Unity particle system.
 */
using System;
using UnityEngine;

[Serializable]
public struct DamageEffect {
    public float minHealth;
    public ParticleSystem particleSystem;
}
