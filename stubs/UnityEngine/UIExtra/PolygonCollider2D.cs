// Stand-in for UnityEngine.PolygonCollider2D (its point test) and the UnityEngine.Rendering namespace UI code imports.
namespace UnityEngine
{
    public sealed partial class PolygonCollider2D : Behaviour
    {
        /// <summary>The polygon, in the object's local space.</summary>
        public Vector2[] points = new Vector2[0];

        /// <summary>Whether a world point lies inside the polygon (even-odd rule).</summary>
        public bool OverlapPoint(Vector2 point)
        {
            Vector3 p = transform.InverseTransformPoint(point);
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 a = points[i], b = points[j];
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x)
                    inside = !inside;
            }
            return inside;
        }
    }
}

namespace UnityEngine.Rendering
{
    // Holds the namespace in the assembly's metadata; src only imports it.
    internal static class NamespaceMarker
    {
    }
}
