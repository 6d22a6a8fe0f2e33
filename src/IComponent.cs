/*
 * Contract exposing the Unity GameObject behind an implementing component.
 */
using UnityEngine;

public interface IComponent {
    public GameObject GameObject { get; }
}
