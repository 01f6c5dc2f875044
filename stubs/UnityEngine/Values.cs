// Stand-in for the Unity engine: the value types and static services the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero => new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// Only an exact zero gives zero, unlike Unity, which also returns zero for magnitudes
        /// below a small epsilon.
        /// </summary>
        public Vector3 normalized => magnitude == 0 ? zero : this * (1 / magnitude);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString() => $"({x:F3}, {y:F3})";
    }

    public struct Quaternion
    {
        /// <summary>
        /// All zero, unlike Unity's identity, whose w is 1.
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Tan(float f) => (float)Math.Tan(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    // Waits for seconds of game time, so a timeScale of 0 holds it.
    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static string pressed;
        /// <summary>
        /// Any name is accepted, unlike Unity, which throws for an unknown key name; true only
        /// during the frame Engine.Frame was given that name.
        /// </summary>
        public static bool GetKeyDown(string name) => name == pressed;
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLower());
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            quitting?.Invoke();
        }

        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL " + url);
    }
}
