/*
 * Holds an object's visibility as a fixed base plus a changing modifier, which VisibilityManager
 * reads as a log2 distance factor.
 */
using UnityEngine;

public class Visible : MonoBehaviour {
    public float baseVisibility = 0;

    public float dynamicModifier = 0;

    public float Visibility
    {
        get
        {
            return baseVisibility + dynamicModifier;
        }
    }
}
