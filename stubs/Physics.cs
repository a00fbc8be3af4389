// Stand-in for the Unity engine: 2D colliders, contacts and the line cast.
namespace UnityEngine;

public class Collider2D : Behaviour
{
    public bool isTrigger;
}

// An axis-aligned box about the object's position.
public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);

    internal bool Overlaps(BoxCollider2D other) =>
        Mathf.Abs(transform.position.x - other.transform.position.x) * 2 < size.x + other.size.x
        && Mathf.Abs(transform.position.y - other.transform.position.y) * 2 < size.y + other.size.y;
}

// A marker: contacts need one on either object.
public class Rigidbody2D : Component
{
}

public class Collision2D
{
    public GameObject gameObject;
}

public struct RaycastHit2D
{
    public Collider2D collider;
}

public static class Physics2D
{
    // The nearest collider that the segment crosses, triggers included, on a layer in the mask and with z between the depths.
    public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask, float minDepth, float maxDepth)
    {
        RaycastHit2D hit = default;
        float nearest = float.MaxValue;
        foreach (BoxCollider2D box in Engine.Live<BoxCollider2D>())
        {
            Vector3 p = box.transform.position;
            float t0 = 0, t1 = 1;
            if ((layerMask & 1 << box.gameObject.layer) != 0 && p.z >= minDepth && p.z <= maxDepth
                && Slab(start.x, end.x - start.x, p.x, box.size.x / 2, ref t0, ref t1)
                && Slab(start.y, end.y - start.y, p.y, box.size.y / 2, ref t0, ref t1) && t0 < nearest)
            {
                nearest = t0;
                hit.collider = box;
            }
        }
        return hit;
    }

    // Narrows [t0, t1] to the part of the segment inside the box along one axis; false when none is.
    static bool Slab(float start, float delta, float centre, float half, ref float t0, ref float t1)
    {
        if (delta == 0)
        {
            return Math.Abs(start - centre) <= half;
        }
        float a = (centre - half - start) / delta, b = (centre + half - start) / delta;
        t0 = Math.Max(t0, Math.Min(a, b));
        t1 = Math.Min(t1, Math.Max(a, b));
        return t0 <= t1;
    }
}
