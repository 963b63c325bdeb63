// Stand-in for the Unity engine: not the engine, only the scene objects that the game's scripts and the start call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static void Destroy(GameObject obj)
        {
            obj.destroyed = true;
        }

        /// <summary>
        /// Unlike Unity, the copy is active even when the original is inactive, its children are
        /// not copied, and cloned fields that point at the original's components still point there.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject { tag = original.tag };
            foreach (Component component in original.components.Skip(1))
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) behaviour.started = false;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            return copy;
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Host.Live<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool destroyed;

        public GameObject()
        {
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        internal bool alive => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.alive);

        public void SetActive(bool value)
        {
            activeSelf = value;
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
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Unity skips inactive children here unless asked; this stub searches them too.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            return GetComponent<T>() ?? Host.objects.Where(o => o.transform.parent == transform).Select(o => o.transform.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }
    }

    // Nothing rotates: forward is always +z and right +x. A child's position is kept relative to its parent.
    public class Transform : Component
    {
        public Transform parent;
        private Vector3 localPosition;

        public Vector3 forward => new Vector3(0, 0, 1);
        public Vector3 right => new Vector3(1, 0, 0);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Host.Resume(this, routine);
        }

        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    // Every collider is an axis-aligned box of this size, centred on its object.
    public class Collider : Component
    {
        public Vector3 size;
        public bool isTrigger;
    }
}
