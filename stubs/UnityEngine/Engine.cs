// A stand-in for the Unity engine: its log, stored preferences, clock, input and data folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static float GetFloat(string key)
        {
            return values.TryGetValue(key, out float value) ? value : 0;
        }
    }

    public static class Time
    {
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale = 1;
        // One frame's step.
        public static float deltaTime => fixedDeltaTime * timeScale;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        // The start holds an axis at a value, as the player holds a key.
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }
    }

    public static class Application
    {
        static string path;

        // Results are saved under it; the working directory unless set.
        public static string dataPath
        {
            get => path ?? Directory.GetCurrentDirectory();
            set => path = value;
        }
    }
}
