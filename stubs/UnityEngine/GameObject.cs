// A stand-in for the Unity engine: scene objects and their components, only what the scripts in src/ and the start use.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();

        // Like the engine, a new object belongs to the loaded scene.
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return SceneManager.objects.Find(o => o.name == name);
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Vector3 eulerAngles { get; set; }
        public Transform parent { get; set; }

        // Finds a direct child by name.
        public Transform Find(string name)
        {
            return SceneManager.objects.Find(o => o.transform.parent == this && o.name == name)?.transform;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }
}
