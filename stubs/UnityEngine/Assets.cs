// Stand-in for the engine's assets and effects as plain holders: materials with named values,
// textures with pixels, sprites, gradients, renderers (a renderer's material becomes its own copy on
// first use), lines, lights, particle systems, audio clips and sources (busy for a clip's length),
// and an animator whose triggers send their clip's end event.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Every name, known or not, gives a new shader object in this stub, unlike Unity, which
        /// returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        internal readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        internal readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Color GetColor(string n) => colors.TryGetValue(n, out Color c) ? c : Color.clear;
        public void SetColor(string n, Color c) => colors[n] = c;
        public float GetFloat(string n) => floats.TryGetValue(n, out float f) ? f : 0;
        public void SetFloat(string n, float f) => floats[n] = f;
        public Texture GetTexture(string n) => textures.TryGetValue(n, out Texture t) ? t : null;
        public void SetTexture(string n, Texture t) => textures[n] = t;
        public Vector2 GetTextureOffset(string n) => offsets.TryGetValue(n, out Vector2 o) ? o : Vector2.zero;
        public void SetTextureOffset(string n, Vector2 o) => offsets[n] = o;

        internal string Describe()
        {
            var parts = new List<string>();
            parts.AddRange(colors.Select(p => p.Key + "=" + p.Value));
            parts.AddRange(floats.Select(p => p.Key + "=" + p.Value.ToString("F3")));
            parts.AddRange(offsets.Select(p => p.Key + " offset=" + p.Value));
            parts.AddRange(textures.Where(p => p.Value != null).Select(p => p.Key + "=" + p.Value.width + "x" + p.Value.height + (p.Value is Texture2D t ? " #" + t.Checksum() : "")));
            return string.Join(" ", parts);
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
        public TextureWrapMode wrapMode;
    }

    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture2D : Texture
    {
        private Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// Any array length is accepted and stored as given, whereas Unity rejects an array whose
        /// size does not match the texture.
        /// </summary>
        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
        public Color[] GetPixels() => (Color[])pixels.Clone();
        /// <summary>
        /// Coordinates index the array directly, with no clamping or repeating by wrapMode as Unity
        /// does, so an x past the width reads from the next row and other out-of-range values
        /// throw.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        /// <summary>
        /// Does nothing in this stub; in Unity it uploads pending pixel changes to the GPU, while
        /// here GetPixels and GetPixel see SetPixels at once.
        /// </summary>
        public void Apply() { }

        internal string Checksum()
        {
            double sum = 0;
            for (int i = 0; i < pixels.Length; i++) sum += pixels[i].r * (i % 7 + 1);
            return sum.ToString("F3");
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored, so the sprite always stands for the whole texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            for (int i = 0; i < colorKeys.Length; i++)
            {
                if (i == 0 && time <= colorKeys[0].time) { c = colorKeys[0].color; break; }
                if (i == colorKeys.Length - 1) { c = colorKeys[i].color; break; }
                GradientColorKey a = colorKeys[i], b = colorKeys[i + 1];
                if (time <= b.time)
                {
                    c = Color.Lerp(a.color, b.color, (time - a.time) / Math.Max(b.time - a.time, 1e-6f));
                    break;
                }
            }
            c.a = 1;
            for (int i = 0; i < alphaKeys.Length - 1; i++)
            {
                GradientAlphaKey a = alphaKeys[i], b = alphaKeys[i + 1];
                if (time <= b.time || i == alphaKeys.Length - 2)
                {
                    c.a = Mathf.Lerp(a.alpha, b.alpha, (time - a.time) / Math.Max(b.time - a.time, 1e-6f));
                    break;
                }
            }
            return c;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private Material _material;
        [NonSerialized] private bool ownsMaterial;

        public Material sharedMaterial
        {
            get => _material;
            set
            {
                _material = value;
                ownsMaterial = false;
            }
        }

        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    // The copy keeps the source's name, whereas Unity appends " (Instance)" to the
                    // name of a material it instantiates this way.
                    _material = new Material(_material);
                    ownsMaterial = true;
                }
                return _material;
            }
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[2];
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        /// <summary>
        /// Read-only in this stub, whereas Unity lets positionCount be set; here only SetPositions
        /// changes the count, to the length of the array passed.
        /// </summary>
        public int positionCount => positions.Length;
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];

        public void SetPositions(Vector3[] newPositions) => positions = (Vector3[])newPositions.Clone();
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class ParticleSystem : Component
    {
        private bool emissionEnabled = true;
        private bool playing = true;

        public bool isPlaying => playing;
        public void Stop() => playing = false;

        public EmissionModule emission => new EmissionModule(this);

        // Writes go straight through to the system, as in the engine.
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = lengthSamples / (float)frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        [NonSerialized] internal readonly List<KeyValuePair<AudioClip, float>> playing = new List<KeyValuePair<AudioClip, float>>();

        // Busy while any clip it started is still within its length, in real time.
        public bool isPlaying
        {
            get
            {
                playing.RemoveAll(p => Time.unscaledTime >= p.Value);
                return playing.Count > 0;
            }
        }

        public void Play()
        {
            if (clip != null) playing.Add(new KeyValuePair<AudioClip, float>(clip, Time.unscaledTime + clip.length));
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) playing.Add(new KeyValuePair<AudioClip, float>(oneShot, Time.unscaledTime + oneShot.length));
        }

    }

    public class AudioListener : Behaviour { }

    [Serializable]
    public class AnimatorClip
    {
        public string trigger;
        public float length;
        public string endEvent;
        public float alpha = -1;
    }

    public class Animator : Behaviour
    {
        public List<AnimatorClip> clips = new List<AnimatorClip>();
        [NonSerialized] internal AnimatorClip pending;
        [NonSerialized] internal float pendingStart;
        [NonSerialized] internal float fromAlpha;

        // Scene set-up: a trigger plays a clip of this length, which fades the object's canvas group
        // to alpha where one is given (0 to 1), and sends endEvent when it ends.
        public void AddClip(string trigger, float length, string endEvent = null, float alpha = -1) =>
            clips.Add(new AnimatorClip { trigger = trigger, length = length, endEvent = endEvent, alpha = alpha });

        public void SetTrigger(string name)
        {
            if (!gameObject.activeInHierarchy) return;
            AnimatorClip clip = clips.Find(c => c.trigger == name);
            if (clip == null) return;
            pending = clip;
            pendingStart = Time.unscaledTime;
            CanvasGroup group = GetComponent<CanvasGroup>();
            if (group != null) fromAlpha = group.alpha;
        }

        internal void Tick()
        {
            if (pending == null) return;
            AnimatorClip clip = pending;
            float t = clip.length > 0 ? (Time.unscaledTime - pendingStart) / clip.length : 1;
            CanvasGroup group = GetComponent<CanvasGroup>();
            if (group != null && clip.alpha >= 0) group.alpha = Mathf.Lerp(fromAlpha, clip.alpha, t);
            if (t < 1) return;
            pending = null;
            if (clip.endEvent != null) gameObject.SendMessage(clip.endEvent);
        }
    }
}
