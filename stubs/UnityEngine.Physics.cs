// Stand-in for the Unity engine's physics (UnityEngine): bodies with gravity and drag, sphere and
// axis-aligned box colliders, contacts with their messages, and joints that hold their settings.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Moves every active non-kinematic body one step, then tests all collider pairs: a body is
    /// pushed out of a collider that has no body, and each new pair gets one Enter message per
    /// side. ForceMode has only Impulse and Acceleration here, while Unity's also has Force and
    /// VelocityChange.
    /// </summary>
    public enum ForceMode { Impulse, Acceleration }

    public class Rigidbody : Component
    {
        public float mass = 1f, drag, angularDrag = 0.05f;
        public Vector3 velocity, centerOfMass;
        public bool isKinematic, useGravity = true;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += mode == ForceMode.Impulse ? force / mass : force * Time.deltaTime;
        /// <summary>
        /// This stub sets the position at once, while Unity moves the body there during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        // The body this collider moves with: its own, or the nearest parent's.
        internal Rigidbody body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody b = t.GetComponent<Rigidbody>();
                    if (b != null)
                    {
                        return b;
                    }
                }
                return null;
            }
        }

        internal abstract Vector3 min { get; }
        internal abstract Vector3 max { get; }
        internal abstract Vector3 ClosestPoint(Vector3 point);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        float scaled => radius * Math.Max(Math.Max(transform.localScale.x, transform.localScale.y), transform.localScale.z);
        internal override Vector3 min => transform.position - Vector3.one * scaled;
        internal override Vector3 max => transform.position + Vector3.one * scaled;
        internal override Vector3 ClosestPoint(Vector3 point) => transform.position + Vector3.MoveTowards(Vector3.zero, point - transform.position, scaled);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// <summary>
        /// In this stub the box ignores the transform's rotation, while Unity's BoxCollider turns
        /// with its object.
        /// </summary>
        internal override Vector3 min => transform.position - Vector3.Scale(size, transform.localScale) / 2;
        internal override Vector3 max => transform.position + Vector3.Scale(size, transform.localScale) / 2;
        internal override Vector3 ClosestPoint(Vector3 p) => new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
    }

    public class Collision
    {
        public GameObject gameObject { get; }

        internal Collision(GameObject other) => gameObject = other;
    }

    public static class Physics
    {
        // Colliders this close count as touching, so a body resting on the ground stays in contact.
        const float contactOffset = 0.01f;

        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c => Vector3.Distance(position, c.ClosestPoint(position)) <= radius).ToArray();
        }

        static List<Collider> Colliders() => Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<Collider>()).ToList();

        // One fixed step: bodies move, then each pair that starts to touch gets its messages once.
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody b in Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<Rigidbody>()).Where(b => !b.isKinematic))
            {
                if (b.useGravity)
                {
                    b.velocity += new Vector3(0, -9.81f, 0) * dt;
                }
                b.velocity *= Math.Max(0f, 1f - b.drag * dt);
                b.transform.position += b.velocity * dt;
            }
            List<Collider> all = Colliders();
            List<Rigidbody> bodies = all.Select(c => c.body).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], c = all[j];
                    Rigidbody ba = bodies[i], bc = bodies[j];
                    if (ba == bc || !Touch(a, c))
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || c.isTrigger;
                    if (!trigger && (ba == null || bc == null))
                    {
                        PushOut(ba != null ? a : c, ba ?? bc, ba != null ? c : a);
                    }
                    // This stub sends only Enter messages, while Unity also sends Stay while a
                    // pair touches and Exit when it parts.
                    if (now.Add((a, c)) && !touching.Contains((a, c)))
                    {
                        Send(a, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? c : new Collision(c.gameObject));
                        Send(c, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? a : new Collision(a.gameObject));
                    }
                }
            }
            touching = now;
        }

        static void Send(Collider to, string message, object arg)
        {
            to.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send(message, arg));
        }

        static bool Touch(Collider a, Collider b)
        {
            if (b is SphereCollider)
            {
                (a, b) = (b, a);
            }
            if (a is SphereCollider)
            {
                Vector3 q = b.ClosestPoint(a.transform.position);
                return Vector3.Distance(q, a.ClosestPoint(q)) <= contactOffset;
            }
            return Enumerable.Range(0, 3).All(i => a.min[i] <= b.max[i] + contactOffset && b.min[i] <= a.max[i] + contactOffset);
        }

        // Moves the body out of a collider that has none along the shallowest axis, and takes away
        // its velocity into it.
        static void PushOut(Collider a, Rigidbody body, Collider wall)
        {
            if (body.isKinematic)
            {
                return;
            }
            Vector3 push = Vector3.zero;
            float depth = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                var axis = new Vector3(i == 0 ? 1 : 0, i == 1 ? 1 : 0, i == 2 ? 1 : 0);
                float up = wall.max[i] - a.min[i], down = a.max[i] - wall.min[i];
                if (up < depth)
                {
                    depth = up;
                    push = axis * up;
                }
                if (down < depth)
                {
                    depth = down;
                    push = axis * -down;
                }
            }
            if (depth <= 0f)
            {
                return;
            }
            body.transform.position += push;
            Vector3 n = push.normalized;
            body.velocity -= n * Math.Min(0f, Vector3.Dot(body.velocity, n));
        }
    }

    /// <summary>
    /// Joints in this stub only hold their fields, while Unity's joints act on the connected body.
    /// </summary>
    public class Joint : Component
    {
        public Rigidbody connectedBody;
    }

    public class SpringJoint : Joint
    {
        public float spring, damper, minDistance, maxDistance;
        public bool autoConfigureConnectedAnchor = true;
        public Vector3 anchor, connectedAnchor;
    }

    public enum ConfigurableJointMotion { Free, Limited, Locked }

    public class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion xMotion, yMotion, zMotion, angularXMotion, angularYMotion, angularZMotion;
    }
}
