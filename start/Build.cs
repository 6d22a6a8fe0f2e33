/*
 * Static helpers that create objects, prefabs and UI pieces, attach components by type and size
 * them, so a scene can be put together in code. Make decides whether an object needs a
 * RectTransform, and Size positions it. The widget helpers Label, Image and Button build on both.
 * Material, Sprite, Clip and Gradient create a new asset on every call.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Shorthands for building scenes in code: objects with their components, UI elements, and blank
/// placeholder art and sounds.
/// </summary>
public static class Build
{
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        // The object gets a RectTransform from the start when its parent is a RectTransform or
        // when Canvas is among the components; otherwise it keeps a plain Transform.
        bool rect = parent is RectTransform || Array.IndexOf(components, typeof(Canvas)) >= 0;
        var go = new GameObject(name, rect ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
        // A null parent leaves the object at the scene root. Passing false keeps its local values
        // instead of its world position.
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// T is the only component added, so GetComponent returns the one just attached.
    /// </summary>
    public static T Make<T>(string name, Transform parent) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

    public static GameObject Prefab(string name, params Type[] components)
    {
        // The object passes through Host.MakePrefab before any component is added.
        GameObject go = Host.MakePrefab(new GameObject(name));
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static GameObject UiPrefab(string name, float w, float h, params Type[] components)
    {
        // The object is created with a RectTransform so Size can cast it; it is placed at zero and
        // given a size of w by h.
        GameObject go = Host.MakePrefab(new GameObject(name, typeof(RectTransform)));
        Size(go, 0, 0, w, h);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static Canvas Canvas(string name)
    {
        // Make chooses a RectTransform because Canvas is in the component list, and Size then
        // makes the canvas Host.ScreenWidth by Host.ScreenHeight.
        var canvas = Make<Canvas>(name, null);
        Size(canvas.gameObject, 0, 0, Host.ScreenWidth, Host.ScreenHeight);
        return canvas;
    }

    public static RectTransform Size(GameObject go, float x, float y, float w, float h)
    {
        // The cast throws InvalidCastException on a plain Transform, so only objects made under a
        // RectTransform parent, with a Canvas, or through UiPrefab can be sized.
        var rect = (RectTransform)go.transform;
        rect.anchoredPosition = new Vector2(x, y);
        rect.sizeDelta = new Vector2(w, h);
        return rect;
    }

    public static RectTransform Panel(string name, Transform parent, float x, float y, float w, float h, params Type[] components) =>
        Size(Make(name, parent, components), x, y, w, h);

    public static TextMeshProUGUI Label(string name, Transform parent, float x, float y, string text = "")
    {
        var label = Make<TextMeshProUGUI>(name, parent);
        // Labels are always 300 by 40 at the given position; the text is empty unless one is
        // given.
        Size(label.gameObject, x, y, 300, 40);
        label.text = text;
        return label;
    }

    public static Text LegacyLabel(string name, Transform parent, float x, float y)
    {
        var label = Make<Text>(name, parent);
        // Uses the same 300 by 40 layout as Label, but with a UnityEngine.UI.Text and no text set.
        Size(label.gameObject, x, y, 300, 40);
        return label;
    }

    public static Image Image(string name, Transform parent, float x, float y, float w, float h)
    {
        var image = Make<Image>(name, parent);
        Size(image.gameObject, x, y, w, h);
        // The image shows a blank sprite named after the image.
        image.sprite = Sprite(name);
        return image;
    }

    public static Button Button(string name, Transform parent, float x, float y, string text, UnityAction onClick)
    {
        // Builds a 200 by 50 button with an Image, a UIButton and a centred child label named
        // Label. A null onClick adds no listener.
        var button = Make<Button>(name, parent);
        Size(button.gameObject, x, y, 200, 50);
        button.gameObject.AddComponent<Image>();
        button.gameObject.AddComponent<UIButton>();
        Label("Label", button.transform, 0, 0, text);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    public static Material Material(Color tint)
    {
        // Each call creates a new material, so changing one visual's material leaves the others as
        // they were.
        var material = new Material(Shader.Find("Unlit/Tint"));
        material.SetColor("_TintColor", tint);
        return material;
    }

    /// <summary>
    /// A child with a renderer showing a blank material of this tint.
    /// </summary>
    public static MeshRenderer Visual(Transform parent, string name, Color tint, float scale = 1)
    {
        var renderer = Make<MeshRenderer>(name, parent);
        renderer.sharedMaterial = Material(tint);
        renderer.transform.localScale = Vector3.one * scale;
        return renderer;
    }

    public static LineRenderer Line(Transform parent, string name, Color color)
    {
        var line = Make<LineRenderer>(name, parent);
        // The line's material is white, so its start and end colors alone decide how it looks.
        line.sharedMaterial = Material(Color.white);
        line.startColor = color;
        line.endColor = color;
        return line;
    }

    public static Sprite Sprite(string name)
    {
        // A 4 by 4 texture named after the sprite is used whole, with its pivot at the centre.
        var texture = new Texture2D(4, 4) { name = name };
        return UnityEngine.Sprite.Create(texture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Creates a mono, non-streamed clip at 44100 samples per second. Example: Clip(name, 1.5f)
    /// gives 66150 samples, and the int cast drops any fraction.
    /// </summary>
    public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);

    public static Gradient Gradient(Color from, Color to)
    {
        var gradient = new Gradient();
        // Sets two color keys, at the start and the end, and keeps alpha at full along the whole
        // gradient.
        gradient.SetKeys(new[] { new GradientColorKey(from, 0), new GradientColorKey(to, 1) },
            new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
        return gradient;
    }

    public static Camera Camera(string name, Vector3 position, RenderTexture target = null)
    {
        var camera = Make<Camera>(name, null);
        camera.transform.position = position;
        // Rotating 90 degrees about X points the camera straight down. A null target makes it
        // render to the screen.
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.targetTexture = target;
        return camera;
    }
}
