// Stands in for the engine's 2D renderers. Nothing is drawn here: SpriteRenderer keeps its sprite and
// colour (tweens fade it), LineRenderer keeps its points and colours, TrailRenderer's Clear does nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        readonly List<Vector3> points = new List<Vector3>();

        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public int positionCount
        {
            get => points.Count;
            set
            {
                while (points.Count > value) points.RemoveAt(points.Count - 1);
                while (points.Count < value) points.Add(Vector3.zero);
            }
        }

        public void SetPosition(int index, Vector3 position) => points[index] = position;

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < points.Count; i++) points[i] = positions[i];
        }

        public Vector3 GetPosition(int index) => points[index];
    }

    public class TrailRenderer : Component
    {
        public void Clear() { }
    }
}
