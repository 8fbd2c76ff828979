// Stand-in for Unity's 2D physics queries: Physics2D.OverlapPoint over active Collider2Ds in world space.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }
        internal virtual bool ContainsLocal(Vector2 p) { return false; }
        public bool OverlapPoint(Vector2 point)
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            return ContainsLocal((Vector2)transform.InverseTransformPoint(point) - offset);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override bool ContainsLocal(Vector2 p) { return Math.Abs(p.x) <= size.x / 2f && Math.Abs(p.y) <= size.y / 2f; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override bool ContainsLocal(Vector2 p) { return p.sqrMagnitude <= radius * radius; }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];
        internal override bool ContainsLocal(Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
                if ((points[i].y > p.y) != (points[j].y > p.y) &&
                    p.x < (points[j].x - points[i].x) * (p.y - points[i].y) / (points[j].y - points[i].y) + points[i].x) inside = !inside;
            return inside;
        }
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic { get; set; }
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point)
        {
            Collider2D[] all = OverlapPointAll(point);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            var hits = new List<Collider2D>();
            foreach (GameObject go in EngineLoop.sceneObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Collider2D col && !col.destroyed && col.OverlapPoint(point)) hits.Add(col);
            }
            return hits.ToArray();
        }
    }
}
