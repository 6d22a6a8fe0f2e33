using UnityEngine;

/// <summary>
/// Fades its renderer's tint to a colour over some seconds.
/// </summary>
public class ColorFader : MonoBehaviour {
    public string colorProperty = "_TintColor";

    private Renderer _renderer;
    private Color from;
    private Color to;
    private float duration;
    private float elapsed;

    private Material Material {
        get {
            if (_renderer == null) {
                _renderer = GetComponent<Renderer>();
            }
            return _renderer.material;
        }
    }

    /// <summary>
    /// Zero seconds sets the colour at once.
    /// </summary>
    public void SetColor(Color color, float seconds) {
        from = Material.GetColor(colorProperty);
        to = color;
        duration = seconds;
        elapsed = 0;
        if (seconds <= 0) {
            Material.SetColor(colorProperty, color);
        }
    }

    private void Update() {
        if (elapsed < duration) {
            elapsed += Time.unscaledDeltaTime;
            Material.SetColor(colorProperty, Color.Lerp(from, to, elapsed / duration));
        }
    }
}
