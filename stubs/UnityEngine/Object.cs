// A plain stand-in for the Unity engine, not Unity itself: objects, components and their life cycle,
// with only the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary> false for null and for a destroyed object </summary>
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        internal Object Clone() => (Object)MemberwiseClone();

        /// <summary> Copies the component's object with its children and returns the copy's component </summary>
        public static T Instantiate<T>(T original) where T : Component
        {
            GameObject source = original.gameObject;
            SceneManager.building = true;
            GameObject copy = source.Copy(null);
            SceneManager.building = false;
            if (copy.activeInHierarchy)
                copy.Enable();
            return (T)copy.components[source.components.IndexOf(original)];
        }

        /// <summary>
        /// Unity delays destruction to the end of the frame and calls OnDisable and OnDestroy. This
        /// stub destroys at once, unparents a GameObject straight away, and calls neither method.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject go)
            {
                go.transform.SetParent(null);
                go.DestroyAll();
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
                o.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Component =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            // Unity gives each new GameObject a plain Transform, but this stub gives each one a
            // RectTransform.
            transform = AddComponent<RectTransform>();
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            // Public UnityEvent fields start non-null, as Unity's serializer makes them.
            foreach (FieldInfo f in typeof(T).GetFields())
            {
                if (typeof(UnityEvent).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null)
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
            Attach(c);
            return c;
        }

        private void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (!SceneManager.building && activeInHierarchy)
                c.Enable();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                found.AddRange(components.OfType<T>());
                foreach (Transform child in transform.children)
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            }
            return found.ToArray();
        }

        /// <summary>
        /// Unlike Unity, this stub prints a [show] or [hide] line on each change made outside a
        /// scene build, and deactivating an object calls no OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            if (!SceneManager.building)
            {
                Console.WriteLine((value ? "[show] " : "[hide] ") + name);
                if (activeInHierarchy)
                    Enable();
            }
        }

        /// <summary> Finds an active object by name </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary> Awake (first time) and OnEnable for every component shown in this hierarchy </summary>
        internal void Enable()
        {
            foreach (Component c in GetComponentsInChildren<Component>())
                c.Enable();
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.position = transform.position;
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                var clone = (Component)c.Clone();
                clone.awoken = clone.started = false;
                copy.Attach(clone);
            }
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Copy(copy.transform);
            return copy;
        }

        internal void DestroyAll()
        {
            destroyed = true;
            all.Remove(this);
            foreach (Component c in components)
                c.destroyed = true;
            foreach (Transform child in transform.children)
                child.gameObject.DestroyAll();
        }
    }

    public class Component : Object
    {
        private static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        /// <summary> Calls a script's message method (Awake, Start, Update...) when it has one </summary>
        internal void Send(string message)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (!(this is Behaviour b) || b.enabled)
                Send("OnEnable");
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// In Unity, enabled is a property, and changing it calls OnEnable or OnDisable. Here it is
        /// a plain field, so changing it calls neither.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);

        public void StopAllCoroutines() => PlayerLoop.coroutines.RemoveAll(c => c.owner == this);
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform parent;
        public Vector3 position;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary> Finds a direct child by name </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
