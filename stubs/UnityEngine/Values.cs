// Stand-in for the Unity engine: not the engine, only the values and services that the game's scripts and the start call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public enum KeyCode { None, Space, Keypad0 }

    public class SerializeFieldAttribute : Attribute { }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    // The host sets a key down for the frame to come; it is up again after that frame.
    public static class Input
    {
        internal static KeyCode down;

        public static void Press(KeyCode key)
        {
            down = key;
        }

        public static bool GetKeyDown(KeyCode key) => down == key;
    }

    // Kept as key=value lines in a file of the working directory, so the next start reads them.
    public static class PlayerPrefs
    {
        private const string path = "playerprefs.txt";

        private static Dictionary<string, int> Read()
        {
            if (!File.Exists(path)) return new Dictionary<string, int>();
            return File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
        }

        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static int GetInt(string key) => Read().GetValueOrDefault(key);

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
