// Stand-in for Unity's 2D physics queries: Physics2D.OverlapPoint over active, enabled Collider2Ds in world space.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Any collider type other than CircleCollider2D never overlaps a point in this stub,
        /// whereas Unity tests each collider's shape.
        /// </summary>
        internal virtual bool ContainsLocal(Vector2 p) { return false; }
        public bool OverlapPoint(Vector2 point)
        {
            return enabled && gameObject.activeInHierarchy && ContainsLocal(transform.InverseTransformPoint(point));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override bool ContainsLocal(Vector2 p) { return p.sqrMagnitude <= radius * radius; }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point)
        {
            foreach (GameObject go in EngineLoop.sceneObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Collider2D col && !col.destroyed && col.OverlapPoint(point)) return col;
            }
            return null;
        }
    }
}
