// A stand-in for the Unity engine: its scenes and the frame loop that drives their behaviours.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The loaded scene's objects.
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pending;

        // What the scene's file would hold: build creates its objects.
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // The scene replaces the loaded one at the end of the frame.
        public static void LoadScene(string name)
        {
            pending = name;
        }

        public static void RunFrame()
        {
            // A scene asked for before the first frame is loaded here.
            LoadPending();
            GUI.BeginFrame();
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            behaviours.ForEach(b => Call(b, "Update"));
            behaviours.ForEach(b => Call(b, "OnGUI"));
            GUI.EndFrame();
            LoadPending();
        }

        static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            Action build = scenes[pending];
            pending = null;
            objects.Clear();
            build();
        }

        // An exception is logged, as the engine does, and the frame goes on.
        static void Call(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }
}
