/*
 * Stand-in for UnityEngine's value types and static services: Vector2, Vector3, Rect, Color, Color32,
 * Mathf, Random, Time, Input, KeyCode, Screen, SleepTimeout, Debug, RuntimePlatform, Application and the
 * inspector attributes. Only the members that src/ calls; Input and Time are fed by Host.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public struct Rect
    {
        private float m_XMin;
        private float m_YMin;
        private float m_Width;
        private float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_XMin = x; m_YMin = y; m_Width = width; m_Height = height;
        }

        public void Set(float x, float y, float width, float height) { this = new Rect(x, y, width, height); }

        public float x { get { return m_XMin; } set { m_XMin = value; } }
        public float width { get { return m_Width; } }
        public float height { get { return m_Height; } }

        // Setting one edge keeps the opposite one where it is.
        public float xMin { get { return m_XMin; } set { m_Width += m_XMin - value; m_XMin = value; } }
        public float yMin { get { return m_YMin; } set { m_Height += m_YMin - value; m_YMin = value; } }
        public float xMax { get { return m_XMin + m_Width; } set { m_Width = value - m_XMin; } }
        public float yMax { get { return m_YMin + m_Height; } set { m_Height = value - m_YMin; } }

        public Vector2 center
        {
            get { return new Vector2(m_XMin + m_Width / 2f, m_YMin + m_Height / 2f); }
            set { m_XMin = value.x - m_Width / 2f; m_YMin = value.y - m_Height / 2f; }
        }

        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) { return value < min ? min : (value > max ? max : value); }

        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }

        public static int Abs(int value) { return Math.Abs(value); }

        public static int FloorToInt(float f) { return (int)Math.Floor(f); }

        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp(t, 0f, 1f);
            t = -2f * t * t * t + 3f * t * t;
            return to * t + from * (1f - t);
        }
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed) { s_Random = new System.Random(seed); }

        /// <summary>
        /// This stub never returns max, since NextDouble stays below 1; Unity's float Range can
        /// return max as well.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }

        // The int form leaves out max.
        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Only four keys are defined here, with the numbers Unity gives them. Unity's KeyCode has many
    /// more, so the shell's key command accepts just these.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Home = 278,
        Menu = 319,
    }

    public static class Input
    {
        internal static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        internal static bool s_Held;
        internal static bool s_WasHeld;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }

        public static bool anyKeyDown { get { return s_Keys.Count > 0 || GetMouseButtonDown(0); } }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Held && !s_WasHeld; }

        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && !s_Held && s_WasHeld; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// This stub only stores the value; in Unity it sets how long the device waits before
        /// dimming the screen, and NeverSleep keeps the screen on.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    public static class Debug
    {
        /// <summary>
        /// In this stub, messages go to standard error, so they never mix with the screen printed
        /// on standard output; Unity sends them to its console and log file.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }

        public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }

        public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        IPhonePlayer,
    }

    public static class Application
    {
        // The device the host plays; Unity reads it from the build.
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        // The scene changes at the end of the frame.
        public static void LoadLevel(string name) { Host.s_NextScene = name; }

        public static void Quit() { Host.Quit(); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
