// Stand-in for Unity's 2D physics, not the engine: bodies move by their velocity and gravity, and
// colliders that begin to overlap get the trigger or collision messages. A moving circle bounces
// off a box; there is no other response, no rotation and no friction.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1f;
        public PhysicsMaterial2D sharedMaterial;
    }

    public class PhysicsMaterial2D : Object { }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    /// <summary>
    /// Axis-aligned, centred on its object.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Vector2 relativeVelocity;

        public Transform transform => gameObject.transform;
    }

    public struct LayerMask
    {
        /// <summary>
        /// The layers in this stub are a fixed list, so "Wall" gives 1; Unity reads the names from
        /// the project's layer settings.
        /// </summary>
        static readonly string[] s_names = { "Default", "Wall", "Bubble", "BubblePre", "BubbleDrop", "Box" };

        public static int NameToLayer(string layerName) => Array.IndexOf(s_names, layerName);
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(int, int)> s_ignored = new HashSet<(int, int)>();

        /// <summary>
        /// Colliders on these two layers never count as overlapping.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            // This stub takes no third ignore argument, so a pair once ignored stays ignored;
            // Unity's overload can turn the collision back on with ignore set to false.
            s_ignored.Add((layer1, layer2));
            s_ignored.Add((layer2, layer1));
        }

        internal static void Step()
        {
            List<GameObject> live = GameObject.s_all.Where(g => g.activeInHierarchy).ToList();
            foreach (Rigidbody2D rb in live.Select(g => g.GetComponent<Rigidbody2D>()).Where(r => r != null && !r.isKinematic))
            {
                rb.velocity += gravity * (rb.gravityScale * Time.deltaTime);
                rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
            }
            var cols = live.SelectMany(g => g.m_components.OfType<Collider2D>()).Where(c => c.enabled)
                .Select(c => (c, (Vector2)c.transform.position, c.GetComponent<Rigidbody2D>() != null)).ToList();
            List<(Collider2D, Collider2D)> begun = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; ++i)
                for (int j = i + 1; j < cols.Count; ++j)
                {
                    var (a, pa, ba) = cols[i];
                    var (b, pb, bb) = cols[j];
                    // In this stub only circle-circle and circle-box pairs can overlap, so two
                    // boxes never touch, unlike Unity.
                    if ((ba || bb) && !s_ignored.Contains((a.gameObject.layer, b.gameObject.layer)) && (a is CircleCollider2D ? Overlap((CircleCollider2D)a, pa, b, pb) : b is CircleCollider2D && Overlap((CircleCollider2D)b, pb, a, pa)))
                    {
                        if (s_touching.Add((a, b)))
                            begun.Add((a, b));
                    }
                    else
                        s_touching.Remove((a, b));
                }
            foreach (var (a, b) in begun)
                Contact(a, b);
        }

        static bool Overlap(CircleCollider2D c, Vector2 pc, Collider2D other, Vector2 po)
        {
            if (other is CircleCollider2D d)
                return (pc - po).magnitude < c.radius + d.radius;
            Vector2 h = ((BoxCollider2D)other).size / 2f;
            Vector2 near = new Vector2(Math.Clamp(pc.x, po.x - h.x, po.x + h.x), Math.Clamp(pc.y, po.y - h.y, po.y + h.y));
            return (pc - near).magnitude < c.radius;
        }

        static void Contact(Collider2D a, Collider2D b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.SendMessage("OnTriggerEnter2D", b);
                b.gameObject.SendMessage("OnTriggerEnter2D", a);
                return;
            }
            Vector2 va = a.GetComponent<Rigidbody2D>()?.velocity ?? default, vb = b.GetComponent<Rigidbody2D>()?.velocity ?? default;
            Bounce(a, b);
            Bounce(b, a);
            a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, relativeVelocity = vb - va });
            b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, relativeVelocity = va - vb });
        }

        static void Bounce(Collider2D circle, Collider2D other)
        {
            Rigidbody2D rb = circle.GetComponent<Rigidbody2D>();
            if (!(circle is CircleCollider2D) || !(other is BoxCollider2D box) || rb == null || rb.isKinematic)
                return;
            if (Math.Abs(circle.transform.position.x - box.transform.position.x) < box.size.x / 2f)
                rb.velocity.y = -rb.velocity.y;
            else
                rb.velocity.x = -rb.velocity.x;
        }
    }
}
