/*
 * Component contract that returns a color for a given world position.
 */
using UnityEngine;

public interface IColorSource : IComponent {
    public Color GetColorAt(Vector3 position);
}
