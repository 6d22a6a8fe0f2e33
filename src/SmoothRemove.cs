/*
 * Scales its object from its size at Start down to zero over duration seconds, then disables
 * itself and invokes OnRemoveComplete.
 */
using UnityEngine;

/// <summary>
/// Shrinks its object away, then calls OnRemoveComplete.
/// </summary>
public class SmoothRemove : MonoBehaviour {
    public float duration = 0.5f;
    public System.Action OnRemoveComplete;

    private Vector3 startScale;
    private float elapsed;

    private void Start() {
        startScale = transform.localScale;
    }

    private void Update() {
        elapsed += Time.deltaTime;
        // Example: with duration 0.5 and elapsed 0.25 the object is at half its starting scale.
        // Clamp01 keeps later frames at zero instead of letting the scale go negative.
        transform.localScale = startScale * Mathf.Clamp01(1 - elapsed / duration);

        if (elapsed >= duration) {
            // Disabling stops Update, so the callback fires only once.
            enabled = false;
            if (OnRemoveComplete != null) {
                OnRemoveComplete();
            }
        }
    }
}
