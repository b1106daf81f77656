// Stand-in for Unity's physics: Rigidbody (velocity, gravity, forces, constraints) integrated after
// each FixedUpdate, and box colliders as world axis-aligned boxes. After each fixed step every pair
// of enabled colliders on active objects, one of them under a Rigidbody, whose boxes started to
// overlap gets OnCollisionEnter (OnTriggerEnter if either is a trigger) on both sides, sent to the
// Rigidbody's object (or the collider's own object when it has none). No collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    /// <summary>
    /// Unlike Unity's RigidbodyConstraints, this stub has no None (0) or FreezeAll (126) member, so
    /// code naming either will not compile here.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Step(float dt)
        {
            foreach (Rigidbody r in EngineHost.bodies.ToArray()) if (EngineHost.Live(r) && !r.isKinematic) r.Integrate(dt);
            var cs = new List<Collider>();
            var bs = new List<Bounds>();
            var rs = new List<Rigidbody>();
            foreach (Collider c in EngineHost.colliders)
                if (c.enabled && EngineHost.Live(c)) { cs.Add(c); bs.Add(c.bounds); rs.Add(c.attachedRigidbody); }
            var now = new HashSet<(Collider, Collider)>();
            var hits = new List<(int, int)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++) {
                    if ((rs[i] == null && rs[j] == null) || (rs[i] != null && ReferenceEquals(rs[i], rs[j])) || !bs[i].Intersects(bs[j])) continue;
                    now.Add((cs[i], cs[j]));
                    if (!contacts.Contains((cs[i], cs[j]))) hits.Add((i, j));
                }
            contacts = now;
            foreach (var (i, j) in hits) Enter(cs[i], cs[j], bs[i], bs[j], rs[i], rs[j]);
        }

        static void Enter(Collider a, Collider b, Bounds ba, Bounds bb, Rigidbody ra, Rigidbody rb)
        {
            GameObject ga = ra != null ? ra.gameObject : a.gameObject, gb = rb != null ? rb.gameObject : b.gameObject;
            if (a.isTrigger || b.isTrigger) {
                EngineHost.Notify(ga, "OnTriggerEnter", b);
                EngineHost.Notify(gb, "OnTriggerEnter", a);
                return;
            }
            Vector3 lo = Vector3.Max(ba.min, bb.min), hi = Vector3.Min(ba.max, bb.max), point = (lo + hi) * 0.5f;
            // The contact normal is only ever along x or y, whichever of the two axes overlaps
            // less, and z is never tested; Unity works the normal out from the real contact
            // geometry.
            Vector3 n = hi.x - lo.x <= hi.y - lo.y
                ? new Vector3(Mathf.Sign(ba.center.x - bb.center.x), 0f, 0f)
                : new Vector3(0f, Mathf.Sign(ba.center.y - bb.center.y), 0f);
            EngineHost.Notify(ga, "OnCollisionEnter", new Collision(gb, new ContactPoint(point, n)));
            EngineHost.Notify(gb, "OnCollisionEnter", new Collision(ga, new ContactPoint(point, -n)));
        }

        // World axis-aligned box around a box given in the transform's local space.
        internal static Bounds WorldBox(Transform t, Bounds local)
        {
            Vector3 c = local.center, e = local.extents;
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++) {
                Vector3 p = t.TransformPoint(new Vector3(c.x + ((i & 1) != 0 ? e.x : -e.x), c.y + ((i & 2) != 0 ? e.y : -e.y), c.z + ((i & 4) != 0 ? e.z : -e.z)));
                min = Vector3.Min(min, p); max = Vector3.Max(max, p);
            }
            Bounds b = new Bounds();
            b.SetMinMax(min, max);
            return b;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f;
        bool kinematic;

        public bool isKinematic
        {
            get { return kinematic; }
            set { kinematic = value; if (value) velocity = angularVelocity = Vector3.zero; }
        }

        Vector3 Change(Vector3 f, ForceMode mode)
        {
            switch (mode) {
                case ForceMode.Force: return f * (Time.fixedDeltaTime / mass);
                case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
                case ForceMode.Impulse: return f / mass;
                default: return f;
            }
        }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (!kinematic) velocity += Change(force, mode); }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!kinematic) angularVelocity += Change(torque, mode); }
        public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddTorque(new Vector3(x, y, z), mode); }
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            position.y -= upwardsModifier;
            Vector3 d = transform.position - position;
            float dist = d.magnitude;
            if (radius > 0f && dist > radius) return;
            AddForce((dist > 0f ? d / dist : Vector3.up) * (force * (radius > 0f ? 1f - dist / radius : 1f)), mode);
        }

        internal void Integrate(float dt)
        {
            if (useGravity) velocity += Physics.gravity * dt;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
            RigidbodyConstraints c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0f;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            Transform t = transform;
            if (velocity.sqrMagnitude > 0f) t.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 0f) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * t.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public Rigidbody attachedRigidbody
        {
            get {
                for (Transform t = transform; t != null; t = t.parent) {
                    Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return Physics.WorldBox(transform, new Bounds(center, size)); } }
    }

    /// <summary>
    /// This FixedJoint is empty: it has no connectedBody and holds nothing in place, while Unity's
    /// FixedJoint locks its Rigidbody to another body.
    /// </summary>
    public class FixedJoint : Component { }

    public struct ContactPoint
    {
        internal ContactPoint(Vector3 point, Vector3 normal) { this.point = point; this.normal = normal; }
        public Vector3 point { get; }
        public Vector3 normal { get; }
    }

    /// <summary>
    /// This Collision gives only gameObject and contacts, while Unity's also offers collider,
    /// rigidbody, transform and relativeVelocity.
    /// </summary>
    public class Collision
    {
        internal Collision(GameObject go, ContactPoint contact)
        {
            gameObject = go; contacts = new[] { contact };
        }
        public GameObject gameObject { get; }
        public ContactPoint[] contacts { get; }
    }
}
