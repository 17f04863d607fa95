// A stand-in for the Unity engine: vectors, colours, time, input, saves and the small components.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y;
            float distance = (float)Math.Sqrt(dx * dx + dy * dy);
            if (distance <= maxDistanceDelta)
            {
                return target;
            }
            return new Vector2(current.x + dx / distance * maxDistanceDelta, current.y + dy / distance * maxDistanceDelta);
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b;

        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }

        public static Color red => new Color(1, 0, 0);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);

        public override string ToString() => $"RGB({r}, {g}, {b})";
    }

    public static class Mathf
    {
        public static float Repeat(float t, float length) => t - (float)Math.Floor(t / length) * length;
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Fixed at 0.02, unlike Unity, where deltaTime follows each frame's length.
        /// </summary>
        public static float deltaTime = 0.02f;
    }

    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, A, Q, W, E, Return, KeypadEnter }

    /// <summary>The keys given to a frame are down, and held, in that frame.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>
        /// True in every frame the key is given, like GetKey, unlike Unity, where GetKeyDown is
        /// true only in the frame the key goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
    }

    /// <summary>Keeps its keys in PlayerPrefs.txt in the working directory, a "key=value" a line.</summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> keys = File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => keys.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        public static float GetFloat(string key) => keys.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : 0;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void DeleteAll()
        {
            keys.Clear();
            Save();
        }

        static void Set(string key, string value)
        {
            keys[key] = value;
            // Writes the file on every set, unlike Unity, which writes on PlayerPrefs.Save or on
            // quitting.
            Save();
        }

        static void Save() => File.WriteAllLines(file, keys.Select(pair => pair.Key + "=" + pair.Value));
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public enum TransparencySortMode { Default, Orthographic }

    public class Camera : Behaviour
    {
        public TransparencySortMode transparencySortMode;
    }

    /// <summary>Editor drawing: there is no editor here, so nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    /// <summary>Draws nothing: there is no renderer here.</summary>
    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class AudioClip : Object { }

    /// <summary>This machine has no sound device: a played clip's name is written on the console.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Console.WriteLine("Sound: " + clip.name);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    /// <summary>A box of the given size around its object's position.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(Vector2 center, Vector2 otherSize)
        {
            Vector3 p = transform.position;
            return Math.Abs(p.x - center.x) * 2 < size.x + otherSize.x && Math.Abs(p.y - center.y) * 2 < size.y + otherSize.y;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The angle is ignored and disabled colliders count, unlike Unity, where the box turns by
        /// the angle and disabled colliders are left out.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle) => Engine.Colliders().Where(c => c.Overlaps(point, size)).ToArray();
    }
}
