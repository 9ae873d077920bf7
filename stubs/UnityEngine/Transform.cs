// Stand-in for the engine's Transform, in 2D: local position/scale/euler angles, and world position,
// rotation (about z only) and lossy scale through the parents; parent/SetParent (keeps the world position
// by default), children in sibling order (GetChild, childCount, foreach, sibling index), Find by name or
// path (inactive children too), Rotate, TransformPoint/InverseTransformPoint.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentValue;
        Vector3 localPositionValue = Vector3.zero;
        Vector3 localScaleValue = Vector3.one;
        Vector3 localEulerValue = Vector3.zero;   // only z takes part in the world maths

        internal Transform() { }

        // ---- local values
        public Vector3 localPosition
        {
            get => localPositionValue;
            set => localPositionValue = value;
        }

        public Vector3 localScale
        {
            get => localScaleValue;
            set => localScaleValue = value;
        }

        public Vector3 localEulerAngles
        {
            get => new Vector3(Wrap(localEulerValue.x), Wrap(localEulerValue.y), Wrap(localEulerValue.z));
            set => localEulerValue = value;
        }

        public Quaternion localRotation
        {
            get => Quaternion.Euler(localEulerValue);
            set => localEulerValue = value.eulerAngles;
        }

        // ---- world values
        public Vector3 position
        {
            get => parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue);
            set => localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }

        float WorldAngle => localEulerValue.z + (parentValue == null ? 0f : parentValue.WorldAngle);

        public Vector3 eulerAngles
        {
            get => new Vector3(Wrap(localEulerValue.x), Wrap(localEulerValue.y), Wrap(WorldAngle));
            set => localEulerValue = new Vector3(value.x, value.y, value.z - (parentValue == null ? 0f : parentValue.WorldAngle));
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(eulerAngles);
            set => eulerAngles = value.eulerAngles;
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScaleValue;
                for (Transform p = parentValue; p != null; p = p.parentValue)
                    s = Vector3.Scale(s, p.localScaleValue);
                return s;
            }
        }

        public Vector3 TransformPoint(Vector3 local)
        {
            Vector3 p = Rotate2D(Vector3.Scale(local, localScaleValue), localEulerValue.z) + localPositionValue;
            return parentValue == null ? p : parentValue.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 p = parentValue == null ? world : parentValue.InverseTransformPoint(world);
            p = Rotate2D(p - localPositionValue, -localEulerValue.z);
            return new Vector3(SafeDivide(p.x, localScaleValue.x), SafeDivide(p.y, localScaleValue.y), SafeDivide(p.z, localScaleValue.z));
        }

        /// <summary>
        /// Both Rotate overloads add to the stored Euler angles, where Unity composes a rotation in
        /// local space. The two agree for turns about z: Rotate(Vector3.forward, 30) adds 30 to z.
        /// </summary>
        public void Rotate(Vector3 eulers) => localEulerValue += eulers;

        public void Rotate(Vector3 axis, float angle) => localEulerValue += axis.normalized * angle;

        static Vector3 Rotate2D(Vector3 v, float degrees)
        {
            if (degrees == 0f) return v;
            double r = degrees * Math.PI / 180.0;
            double c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }

        static float SafeDivide(float a, float b) => Math.Abs(b) < 1e-9f ? 0f : a / b;

        static float Wrap(float degrees)
        {
            float d = degrees % 360f;
            if (d < 0f) d += 360f;
            return d >= 359.9999f ? 0f : d;
        }

        // ---- hierarchy
        public Transform parent
        {
            get => parentValue;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentValue != null) t = t.parentValue;
                return t;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            // An out-of-range index throws ArgumentOutOfRangeException here, where Unity throws a
            // UnityException with the same message.
            if (index < 0 || index >= children.Count)
                throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
            return children[index];
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (destroyed) return;
            if (ReferenceEquals(p, parentValue)) return;
            for (Transform t = p; t != null; t = t.parentValue)
                if (ReferenceEquals(t, this)) return;   // cannot become its own descendant

            Vector3 worldPosition = position, worldScale = lossyScale;
            float worldAngle = WorldAngle;
            bool wasActive = gameObject.activeInHierarchy;
            bool wasPersistent = root.gameObject.persistent;

            if (parentValue != null) parentValue.children.Remove(this);
            else Host.RemoveRoot(gameObject);
            parentValue = p;
            if (p != null) p.children.Add(this);
            else { gameObject.persistent = wasPersistent; Host.AddRoot(gameObject); }

            if (worldPositionStays)
            {
                position = worldPosition;
                localEulerValue.z = worldAngle - (p == null ? 0f : p.WorldAngle);
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScaleValue = new Vector3(SafeDivide(worldScale.x, ps.x), SafeDivide(worldScale.y, ps.y), SafeDivide(worldScale.z, ps.z));
            }
            if (wasActive != gameObject.activeInHierarchy) Host.ActivationChanged(gameObject);
        }

        // Cloner: hang under a parent keeping the local values.
        internal void AttachTo(Transform p)
        {
            parentValue = p;
            p.children.Add(this);
        }

        internal void Detach()
        {
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = null;
        }

        internal void CopyFrom(Transform other)
        {
            localPositionValue = other.localPositionValue;
            localScaleValue = other.localScaleValue;
            localEulerValue = other.localEulerValue;
        }

        // RectTransform replacing a plain Transform: takes its place in the hierarchy.
        internal void TakeHierarchyOf(Transform old)
        {
            parentValue = old.parentValue;
            if (parentValue != null) parentValue.children[parentValue.children.IndexOf(old)] = this;
            foreach (Transform child in old.children)
            {
                child.parentValue = this;
                children.Add(child);
            }
            old.children.Clear();
            old.parentValue = null;
        }

        public int GetSiblingIndex() => parentValue == null ? Host.RootIndex(gameObject) : parentValue.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place in this stub, while Unity reorders the scene's root
            // objects.
            if (parentValue == null) return;
            List<Transform> list = parentValue.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        // Finds a child by name or a descendant by path "A/B", active or not.
        public Transform Find(string n)
        {
            // A null name gives null in this stub, unlike Unity, which throws
            // ArgumentNullException.
            if (n == null) return null;
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                    if (child.gameObject.name == part) { next = child; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        /// <summary>
        /// Enumerates a copy of the children taken when the loop starts, so reparenting inside a
        /// foreach does not change what is visited. Unity's enumerator reads the live child list by
        /// index instead.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
