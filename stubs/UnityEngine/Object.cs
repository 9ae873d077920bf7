// Stand-in for the engine's base Object. Here: a destroyed object compares equal to null (== / != /
// implicit bool), name, Destroy (at the end of the frame), DestroyImmediate, DontDestroyOnLoad (marks the
// root object as kept across scene loads) and Instantiate (clones a hierarchy, see Cloner.cs).
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public string name
        {
            get
            {
                Component c = this as Component;
                if (c != null) return c.gameObject != null ? c.gameObject.name : null;
                return objectName;
            }
            set
            {
                Component c = this as Component;
                if (c != null) { if (c.gameObject != null) c.gameObject.name = value; }
                else objectName = value;
            }
        }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = Alive(x), yAlive = Alive(y);
            if (!xAlive || !yAlive) return xAlive == yAlive;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => Alive(exists);

        public override bool Equals(object other) => other is Object o ? this == o : (other == null && destroyed);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => (name ?? "") + " (" + GetType().FullName + ")";

        // Destroy: the object goes at the end of the frame (Host.Frame), after this frame's updates.
        public static void Destroy(Object obj)
        {
            if (!Alive(obj)) return;
            Host.ScheduleDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!Alive(obj)) return;
            Host.DestroyNow(obj);
        }

        /// <summary>
        /// Even when the target sits under a parent, this marks the root of its hierarchy as kept,
        /// with no warning, whereas Unity logs that DontDestroyOnLoad only works for root
        /// GameObjects.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            if (!Alive(target)) return;
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.persistent = true;
        }

        public static T Instantiate<T>(T original) where T : Object =>
            Cloner.Instantiate(original, null, false, false, default, default);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            Cloner.Instantiate(original, parent, true, false, default, default);

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            Cloner.Instantiate(original, parent, true, instantiateInWorldSpace, default, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Cloner.Instantiate(original, null, false, true, position, rotation, true);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Cloner.Instantiate(original, parent, true, true, position, rotation, true);
    }
}
