// Stands in for the engine's 2D physics queries. Here every Collider2D is a circle of `radius` (0.5 by
// default, times the object's world x scale) around its object's world position. Only enabled colliders
// on active objects count. Raycast(point, direction) gives the collider that holds the point (the one
// whose centre is nearest); OverlapCircle/OverlapCircleAll give the circles that meet the given circle,
// filtered by the layer mask (bit 1 << gameObject.layer).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Vector2 point { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int AllLayers = -1;

        struct Circle
        {
            public Collider2D collider;
            public Vector2 centre;
            public float radius;
        }

        // Walks every active object from the roots; the world scale is the product of the local x scales.
        static List<Circle> Circles()
        {
            List<Circle> circles = new List<Circle>();
            foreach (GameObject root in Host.Roots)
                Walk(root.transform, 1f, circles);
            return circles;
        }

        static void Walk(Transform t, float parentScale, List<Circle> circles)
        {
            if (t == null || !t.gameObject.activeSelf) return;
            float scale = parentScale * t.localScale.x;
            Collider2D c = t.GetComponent<Collider2D>();
            if (c != null && c.enabled)
                circles.Add(new Circle { collider = c, centre = t.position, radius = c.radius * Math.Abs(scale) });
            for (int i = 0; i < t.childCount; i++)
                Walk(t.GetChild(i), scale, circles);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float best = float.MaxValue;
            foreach (Circle c in Circles())
            {
                float d = Vector2.Distance(origin, c.centre);
                if (d <= c.radius && d < best)
                {
                    best = d;
                    hit.collider = c.collider;
                    hit.point = origin;
                }
            }
            return hit;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = AllLayers)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Circle c in Circles())
            {
                if ((layerMask & (1 << c.collider.gameObject.layer)) == 0) continue;
                if (Vector2.Distance(point, c.centre) <= radius + c.radius) found.Add(c.collider);
            }
            return found.ToArray();
        }
    }
}
