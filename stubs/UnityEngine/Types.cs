// Stand-in for Unity's plain types and static services (Time, Application, PlayerPrefs, Input,
// Resources, Screen), with only the members that src/, stubs/ and example/ call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3();
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => FormattableString.Invariant($"({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})");
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {width:0.##}, {height:0.##})");
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object { }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class GUIText : Component
    {
        public string text;
        public TextAnchor anchor;
        public TextAlignment alignment;
    }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 52, HideAndDontSave = 61 }
    public enum KeyCode { Return = 13, Escape = 27 }
    public enum TextAnchor { UpperLeft, UpperCenter, MiddleCenter }
    public enum TextAlignment { Left, Center }
    public enum ScaleMode { StretchToFill, ScaleAndCrop }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Random { }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here, unlike Unity, which reports the real window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Application
    {
        public static int loadedLevel;

        /// <summary>The scene loads at the end of the frame.</summary>
        public static void LoadLevel(int index) => Engine.pendingLevel = index;

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.quit = true;
        }

        /// <summary>
        /// Only prints the URL, where Unity opens it in a browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL " + url);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, unlike Unity, which stores preferences on disk.
        /// </summary>
        internal static readonly SortedDictionary<string, int> values = new();
        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int value) ? value : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
    }

    public static class Input
    {
        /// <summary>Keys that the host pressed before this frame.</summary>
        public static readonly HashSet<KeyCode> down = new();
        /// <summary>
        /// True for as long as the key stays in down, unlike Unity, where GetKeyDown is true only
        /// in the frame the key goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Resources
    {
        /// <summary>An asset named path where Resources/path.png stands in the output, else null.</summary>
        public static T Load<T>(string path) where T : Object, new() =>
            File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new T { name = path } : null;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
