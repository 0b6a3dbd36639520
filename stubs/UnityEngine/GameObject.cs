// Stand-in of the Unity engine: GameObject, the holder of components in the scene hierarchy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData owner;     // the scene (or the DontDestroyOnLoad keep) the object lives in
        internal bool prefab;         // made by CreatePrefab (or a child of one): never found nor run
        internal bool awaitingWake;   // made while a scene is being built: woken after the build
        bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        GameObject(string name, bool prefab)
        {
            this.name = name;
            this.prefab = prefab;
            transform = new Transform();
            Attach(transform);
            World.Register(this);
        }

        /// <summary>Stand-in only: a GameObject outside any scene, for Instantiate to clone.</summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name, true);

        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Whether the object takes part in the game: in a loaded scene, not a prefab, not destroyed.</summary>
        internal bool InWorld => !destroyed && !prefab;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            World.ActivityChanged(this, was);
        }

        /// <summary>Sets activeSelf without any message (cloning).</summary>
        internal void SetActiveQuietly(bool value) => active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform)) return transform as RectTransform ?? ReplaceTransform();
            if (type == typeof(Collider2D)) type = typeof(BoxCollider2D);
            foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true))
                foreach (Type needed in require.types)
                    if (GetComponent(needed) == null) AddComponent(needed);
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (InWorld && !awaitingWake && activeInHierarchy) World.Wake(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        RectTransform ReplaceTransform()
        {
            RectTransform rect = new RectTransform();
            rect.CopyFrom(transform);
            rect.gameObject = this;
            components[components.IndexOf(transform)] = rect;
            transform.destroyed = true;
            transform = rect;
            return rect;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        /// <summary>The first component whose type is named so (short or full name).</summary>
        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (c.GetType().Name == type || c.GetType().FullName == type) return c;
            return null;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>Self first, then the children depth first; only active objects unless includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
                if (c is T match) found.Add(match);
            foreach (Transform child in transform.children)
                child.gameObject.CollectInChildren(found, includeInactive);
        }

        /// <summary>Self first, then the parents.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>Calls the method so named, public or not, on every component of this object.</summary>
        public void SendMessage(string methodName) => World.SendMessage(this, methodName, false, null);

        public void SendMessage(string methodName, object value) => World.SendMessage(this, methodName, true, value);

        /// <summary>The first active object of the loaded scenes with that name.</summary>
        public static GameObject Find(string name) => World.Find(name, false);
    }
}
