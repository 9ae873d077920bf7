// Stand-in for the engine's GameObject. Here: a named object in the host's hierarchy with a Transform
// (or RectTransform) and a list of components; SetActive drives Awake/OnEnable/OnDisable through the Host;
// Find looks among active objects by name or by an "A/B" path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps an object's components in a list, with its Transform always first, and registers each
    /// one with the Host. It reports changes in activity to the Host, which runs Awake, OnEnable
    /// and OnDisable. A prefab root is never active, so its scripts never wake. Lookups skip
    /// components marked destroyed, and the InChildren forms walk depth-first, stopping at inactive
    /// objects unless asked otherwise. Find searches the active roots depth-first for the last name
    /// of the path, then checks the names upward; a leading slash requires the top name to be a
    /// root. Asking AddComponent for a RectTransform swaps it in for the plain Transform.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool persistent;   // meaningful on root objects: kept across scene loads
        internal bool prefab;       // a prefab asset (Host.MakePrefab): outside the scene, never active
        Transform transformValue;

        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Transform t = rect ? new RectTransform() : new Transform();
            AttachTransform(t);
            Host.AddRoot(this);
            foreach (Type type in components)
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        // Used by the cloner: an object without the root registration done by the caller.
        internal GameObject(string name, bool rect, Transform parent)
        {
            this.name = name;
            AttachTransform(rect ? new RectTransform() : new Transform());
            if (parent == null) Host.AddRoot(this);
            else transformValue.AttachTo(parent);
        }

        void AttachTransform(Transform t)
        {
            t.gameObject = this;
            transformValue = t;
            components.Insert(0, t);
            Host.Register(t);
        }

        public Transform transform => transformValue;

        public GameObject gameObject => this;

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfValue) return false;
                Transform p = transformValue.parent;
                return p == null ? !prefab : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfValue == value) return;
            bool before = activeInHierarchy;
            activeSelfValue = value;
            if (before != activeInHierarchy) Host.ActivationChanged(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                if (!(transformValue is RectTransform)) ReplaceTransform(new RectTransform());
                return transformValue;
            }
            if (componentType == typeof(Transform)) return transformValue;
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Cloner.EmptySerializedStrings(c);
            c.gameObject = this;
            components.Add(c);
            Host.Register(c);
            Host.ComponentAdded(c);
            return c;
        }

        // A RectTransform replaces the plain Transform, keeping place, children and values.
        void ReplaceTransform(Transform t)
        {
            Transform old = transformValue;
            t.gameObject = this;
            t.CopyFrom(old);
            t.TakeHierarchyOf(old);
            components[0] = t;
            transformValue = t;
            old.destroyed = true;
            Host.Register(t);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) return;
            foreach (Component c in go.components)
                if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, includeInactive, list);
        }

        // Finds an active object by name, or by a path "A/B" (a leading "/" anchors it at a root).
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool anchored = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject root in Host.RootList())
            {
                GameObject found = FindIn(root, parts, anchored);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindIn(GameObject go, string[] parts, bool anchored)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == parts[parts.Length - 1] && PathMatches(go, parts, anchored)) return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                GameObject found = FindIn(child.gameObject, parts, anchored);
                if (found != null) return found;
            }
            return null;
        }

        static bool PathMatches(GameObject go, string[] parts, bool anchored)
        {
            Transform t = go.transform;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.gameObject.name != parts[i]) return false;
                t = t.parent;
            }
            return !anchored || t == null;
        }
    }
}
