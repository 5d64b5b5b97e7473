// Stand-in for UnityEngine's physics, plain: box and sphere bounds, rigidbodies moved by their velocity (no gravity,
// no blocking), and the trigger and collision messages by Unity's rules.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public struct Bounds
    {
        public Vector3 min, max;
        public Vector3 center => (min + max) * 0.5f;
        public bool Intersects(Bounds b) => min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
    }

    public class Collider : Component
    {
        bool on = true;
        public bool enabled { get => on; set => on = value; }
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);
        public virtual Bounds bounds => new Bounds { min = transform.position, max = transform.position };
        internal bool Live => !destroyed && on && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
                Quaternion r = transform.rotation;
                Vector3 c = transform.TransformPoint(center);
                // world box around the rotated corners
                Vector3 e = Abs(r * new Vector3(s.x, 0, 0)) + Abs(r * new Vector3(0, s.y, 0)) + Abs(r * new Vector3(0, 0, s.z));
                return new Bounds { min = c - e, max = c + e };
            }
        }
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                Vector3 c = transform.TransformPoint(center), e = new Vector3(r, r, r);
                return new Bounds { min = c - e, max = c + e };
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity, angularVelocity;
        public Vector3 velocity { get => linearVelocity; set => linearVelocity = value; }
        public bool isKinematic;
        public float mass = 1f, linearDamping;
        public RigidbodyConstraints constraints;

        // Forces wait for the next physics step, as in Unity: a velocity set meanwhile does not cancel them.
        Vector3 pending;
        public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);
        public void AddForce(Vector3 f, ForceMode mode)
        {
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: pending += f * (dt / mass); break;
                case ForceMode.Acceleration: pending += f * dt; break;
                case ForceMode.Impulse: pending += f / mass; break;
                default: pending += f; break;
            }
        }
        /// <summary>
        /// Every mode but Force adds the torque straight to the angular velocity, and Force divides
        /// by mass rather than by an inertia tensor as Unity does, so Impulse and Acceleration act
        /// like VelocityChange here.
        /// </summary>
        public void AddTorque(Vector3 t, ForceMode mode) { if (!isKinematic) angularVelocity += mode == ForceMode.Force ? t * (Time.fixedDeltaTime / mass) : t; }

        internal void Move(float dt)
        {
            if (isKinematic) return;
            linearVelocity += pending;
            pending = Vector3.zero;
            Vector3 v = linearVelocity;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            transform.position += v * dt;
            // Any one frozen rotation axis stops all turning here, while Unity freezes each axis
            // on its own.
            if ((constraints & RigidbodyConstraints.FreezeRotation) == 0 && angularVelocity.sqrMagnitude > 0)
                transform.rotation = Quaternion.Euler(angularVelocity * (dt * Mathf.Rad2Deg)) * transform.rotation;
            if (linearDamping > 0) linearVelocity *= Math.Max(0, 1 - linearDamping * dt);
        }
    }

    public class ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) => origin + direction * d;
    }

    public struct Plane
    {
        public Vector3 normal;
        public float distance;
        public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
        public bool Raycast(Ray ray, out float enter)
        {
            float d = Vector3.Dot(ray.direction, normal);
            enter = 0;
            if (Mathf.Approximately(d, 0)) return false;
            enter = -(Vector3.Dot(ray.origin, normal) + distance) / d;
            return enter > 0;
        }
    }

    // a ragdoll joint: only where it sits matters here
    public class CharacterJoint : Component { }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        // One fixed step: bodies move, then overlapping pairs get Enter/Stay/Exit.
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody rb in Engine.Live<Rigidbody>().ToArray()) rb.Move(dt);

            Collider[] all = Engine.Live<Collider>().Where(c => c.Live).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            var boxes = all.Select(c => c.bounds).ToArray();
            var bodies = all.Select(c => c.attachedRigidbody).ToArray();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!boxes[i].Intersects(boxes[j]) || (bodies[i] != null && bodies[i] == bodies[j]) || !Interacts(a, b, bodies[i], bodies[j])) continue;
                    var pair = (a, b);
                    now.Add(pair);
                    Send(a, b, contacts.Contains(pair) ? "Stay" : "Enter");
                }
            foreach (var (a, b) in contacts)
                if (!now.Contains((a, b)) && a.Live && b.Live) Send(a, b, "Exit");
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static bool Trigger(Collider a, Collider b) => a.isTrigger || b.isTrigger;
        static bool Interacts(Collider a, Collider b, Rigidbody ra, Rigidbody rb)
        {
            if (Trigger(a, b)) return ra != null || rb != null;
            return (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
        }

        static void Send(Collider a, Collider b, string phase)
        {
            if (Trigger(a, b))
            {
                To(a, "OnTrigger" + phase, b);
                To(b, "OnTrigger" + phase, a);
            }
            else
            {
                // The single contact point is the midpoint of the two bound centres, and the
                // normal runs between the centres, not from the surface contact Unity computes.
                Vector3 point = (a.bounds.center + b.bounds.center) * 0.5f;
                To(a, "OnCollision" + phase, new Collision { collider = b, contacts = new[] { new ContactPoint { point = point, normal = (a.bounds.center - b.bounds.center).normalized } } });
                To(b, "OnCollision" + phase, new Collision { collider = a, contacts = new[] { new ContactPoint { point = point, normal = (b.bounds.center - a.bounds.center).normalized } } });
            }
        }

        // The message goes to the collider's object and, when the body sits on a parent, to the body's object too.
        static void To(Collider self, string message, object arg)
        {
            if (!self.Live) return;
            Engine.SendToAll(self.gameObject, message, arg);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject && self.Live) Engine.SendToAll(rb.gameObject, message, arg);
        }
    }
}
