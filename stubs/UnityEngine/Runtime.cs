// Stand-in for the engine's runtime services: frame time, keyboard and mouse input set by the host,
// the debug log (to the host's output), the play state, and Resources read from JSON asset files.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Sums the frame times the host passes in rather than reading the wall clock as Unity
        /// does.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Space, Escape, Return, Tab, Backspace, Delete, LeftShift, LeftControl,
        UpArrow, DownArrow, LeftArrow, RightArrow, LeftBracket, RightBracket,
        KeypadPlus, KeypadMinus, KeypadEnter,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];

        public static Vector3 mousePosition { get; internal set; }
        public static Vector2 mouseScrollDelta { get; internal set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool anyKey => held.Count > 0 || Array.IndexOf(mouseHeld, true) >= 0;
        public static bool GetMouseButtonDown(int button) => mouseDown[button];
        public static bool GetMouseButtonUp(int button) => mouseUp[button];

        internal static void EndFrame()
        {
            down.Clear();
            Array.Clear(mouseDown, 0, 3);
            Array.Clear(mouseUp, 0, 3);
            mouseScrollDelta = Vector2.zero;
        }

        internal static void Reset()
        {
            EndFrame();
            held.Clear();
            Array.Clear(mouseHeld, 0, 3);
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        public static void Log(object message) => Host.Output.WriteLine(message == null ? "Null" : message.ToString());
        /// <summary>
        /// Warnings and errors reach the same output as Log, told apart only by a text prefix,
        /// whereas Unity tags each message with a log type.
        /// </summary>
        public static void LogWarning(object message) => Log("Warning: " + message);
        public static void LogError(object message) => Log("Error: " + message);
        public static void LogException(Exception exception) => Log("Exception: " + exception);
    }

    public static class Application
    {
        public static bool isPlaying => true;
    }

    public static class Resources
    {
        // Each asset is a JSON file under the host's resources folder, named as the asset.
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(Host.ResourcesPath, path);
            var list = new List<Object>();
            if (Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir, "*.json");
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    // Every JSON file in the folder is read as the given type, whereas Unity
                    // returns only the assets that already are of that type.
                    var asset = (Object)JsonConvert.DeserializeObject(File.ReadAllText(file), systemTypeInstance);
                    asset.name = Path.GetFileNameWithoutExtension(file);
                    list.Add(asset);
                }
            }
            return list.ToArray();
        }
    }
}
