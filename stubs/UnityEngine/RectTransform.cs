// Stand-in for the engine's RectTransform (a UI rectangle), with the pivot in the middle and no anchors:
// sizeDelta (100x100 by default), anchoredPosition (the local position's x and y), GetWorldCorners
// (sizeDelta times the lossy scale, around the world position, turned with the world rotation);
// ForceUpdateRectTransforms has nothing to recompute here.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        // Corners in the engine's order: bottom left, top left, top right, bottom right.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Vector3 s = lossyScale, c = position;
            float hx = sizeDelta.x * s.x / 2f, hy = sizeDelta.y * s.y / 2f;
            double r = eulerAngles.z * Math.PI / 180.0;
            float cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
            float[,] signs = { { -1, -1 }, { -1, 1 }, { 1, 1 }, { 1, -1 } };
            for (int i = 0; i < 4; i++)
            {
                float x = signs[i, 0] * hx, y = signs[i, 1] * hy;
                fourCornersArray[i] = new Vector3(c.x + x * cos - y * sin, c.y + x * sin + y * cos, c.z);
            }
        }

        public void ForceUpdateRectTransforms() { }
    }
}
