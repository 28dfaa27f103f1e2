// Stand-in for Unity's physics (not Unity itself): bodies move by their velocity, colliders are world boxes,
// new overlaps push the mover out, bounce it and send OnCollisionEnter; parting sends OnCollisionExit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum PhysicMaterialCombine { Average, Minimum, Multiply, Maximum }

    public class PhysicMaterial : Object
    {
        public float bounciness, dynamicFriction = 0.6f, staticFriction = 0.6f;
        public PhysicMaterialCombine bounceCombine = PhysicMaterialCombine.Average;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag, angularDrag = 0.05f, maxAngularVelocity = 7;
        public bool isKinematic, useGravity = true, freezeRotation;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) => velocity += Change(f, mode);
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force)
        {
            angularVelocity += Change(t, mode);
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
        public void AddRelativeTorque(Vector3 t, ForceMode mode = ForceMode.Force) => AddTorque(transform.rotation * t, mode);
        public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddRelativeTorque(new Vector3(x, y, z), mode);

        /// <summary>
        /// Torque goes through the same mass-based conversion as force here, unlike Unity, which
        /// scales torque by the body's inertia tensor, not its mass.
        /// </summary>
        Vector3 Change(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Impulse: return f / mass;
                case ForceMode.VelocityChange: return f;
                case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
                default: return f / mass * Time.fixedDeltaTime;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public PhysicMaterial sharedMaterial;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);
        public Bounds bounds
        {
            get
            {
                // The box's world axes, snapped where a turn by a multiple of 90 degrees leaves float noise.
                Bounds local = LocalBox;
                Vector3 e = Vector3.Scale(local.extents, transform.lossyScale), extents = Vector3.zero;
                for (int i = 0; i < 3; i++)
                {
                    Vector3 axis = transform.rotation * new Vector3(i == 0 ? 1 : 0, i == 1 ? 1 : 0, i == 2 ? 1 : 0);
                    for (int k = 0; k < 3; k++) extents[k] += Mathf.Abs(Snap(axis[k]) * e[i]);
                }
                return new Bounds(transform.TransformPoint(local.center), extents * 2);
            }
        }
        static float Snap(float v) => Mathf.Abs(v) < 1e-5f ? 0 : Mathf.Abs(Mathf.Abs(v) - 1) < 1e-5f ? Mathf.Sign(v) : v;
    }
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Bounds LocalBox => new Bounds(center, Vector3.one * radius * 2);
    }
    public class MeshCollider : Collider
    {
        public bool convex;
        public Mesh sharedMesh;
        internal override Bounds LocalBox
        {
            get
            {
                Mesh m = sharedMesh ?? GetComponent<MeshFilter>()?.sharedMesh;
                if (m == null || m.vertices.Length == 0) return base.LocalBox;
                var b = new Bounds(); b.SetMinMax(m.vertices.Aggregate(Vector3.Min), m.vertices.Aggregate(Vector3.Max)); return b;
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Collision : IEnumerable
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
        public IEnumerator GetEnumerator() => contacts.GetEnumerator();
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        const float Skin = 0.001f;

        /// <summary>
        /// Triggers are left out of all contacts in this stub, so no OnTriggerEnter or
        /// OnTriggerExit is ever sent, unlike Unity.
        /// </summary>
        static bool Live(Collider c) => c != null && c.enabled && !c.isTrigger && c.gameObject.activeInHierarchy;
        static Rigidbody Mover(Collider c) { Rigidbody r = c.attachedRigidbody; return r != null && !r.isKinematic ? r : null; }

        internal static void Step(float dt)
        {
            var bodies = Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).Where(r => !r.isKinematic).ToList();
            var colliders = Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(Live).ToList();
            int steps = 1;
            foreach (Rigidbody r in bodies)
            {
                Collider c = r.GetComponent<Collider>();
                float size = c != null ? Mathf.Max(0.01f, Mathf.Min(c.bounds.size.x, c.bounds.size.z)) : 1;
                steps = Mathf.Max(steps, Mathf.Min(8, Mathf.CeilToInt(r.velocity.magnitude * dt / (size * 0.5f))));
            }
            for (int s = 0; s < steps; s++)
            {
                foreach (Rigidbody r in bodies)
                {
                    if (r.destroyed || r.isKinematic) continue;
                    // Drag and angularDrag are never applied in this stub, unlike Unity, which
                    // damps the velocities by them each step.
                    if (r.useGravity) r.velocity += gravity * (dt / steps);
                    r.transform.position += r.velocity * (dt / steps);
                    if (!r.freezeRotation && r.angularVelocity != Vector3.zero)
                        r.transform.rotation = Quaternion.AngleAxis(r.angularVelocity.magnitude * dt / steps * Mathf.Rad2Deg, r.angularVelocity.normalized) * r.transform.rotation;
                }
                Resolve(colliders);
            }
        }

        static void Resolve(List<Collider> colliders)
        {
            var now = new HashSet<(Collider, Collider)>();
            var events = new List<(Collider, Collider, Vector3, Vector3)>();
            var boxes = colliders.Where(Live).ToDictionary(c => c, c => c.bounds);
            var all = boxes.Keys.ToList();
            foreach (Collider a in all.Where(c => Mover(c) != null))
                foreach (Collider b in all)
                {
                    if (a == b || a.attachedRigidbody == b.attachedRigidbody && b.attachedRigidbody != null) continue;
                    if (now.Contains((b, a))) continue;
                    Bounds ba = boxes[a], bb = boxes[b];
                    Vector3 d1 = bb.max - ba.min, d2 = ba.max - bb.min;
                    float ox = Mathf.Min(d1.x, d2.x), oy = Mathf.Min(d1.y, d2.y), oz = Mathf.Min(d1.z, d2.z);
                    if (ox < -Skin || oy < -Skin || oz < -Skin) continue;
                    now.Add((a, b));
                    Rigidbody r = Mover(a);
                    Vector3 before = r.velocity;
                    if (ox > 0 && oy > 0 && oz > 0)
                    {
                        int axis = ox <= oy && ox <= oz ? 0 : oy <= oz ? 1 : 2;
                        float dir = ba.center[axis] < bb.center[axis] ? -1 : 1;
                        Vector3 push = Vector3.zero;
                        push[axis] = dir * (axis == 0 ? ox : axis == 1 ? oy : oz);
                        r.transform.position += push;
                        boxes[a] = a.bounds;
                        if (r.velocity[axis] * dir < 0)
                        {
                            // Bounce takes the larger bounciness and ignores bounceCombine and
                            // friction, unlike Unity, which combines by bounceCombine (Average by
                            // default) and applies friction.
                            float bounce = Mathf.Max(a.sharedMaterial?.bounciness ?? 0, b.sharedMaterial?.bounciness ?? 0);
                            Vector3 v = r.velocity;
                            v[axis] = -v[axis] * bounce;
                            r.velocity = v;
                        }
                    }
                    // Only Enter and Exit are sent; unlike Unity, no OnCollisionStay comes while a
                    // pair keeps touching.
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                        events.Add((a, b, bb.ClosestPoint(boxes[a].center), before - (b.attachedRigidbody?.velocity ?? Vector3.zero)));
                }
            foreach (var pair in touching.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))).ToList())
            {
                touching.Remove(pair);
                Send(pair.Item1, pair.Item2, "OnCollisionExit", Vector3.zero, Vector3.zero);
                Send(pair.Item2, pair.Item1, "OnCollisionExit", Vector3.zero, Vector3.zero);
            }
            foreach (var (a, b, point, rel) in events)
            {
                touching.Add((a, b));
                Send(a, b, "OnCollisionEnter", point, rel);
                Send(b, a, "OnCollisionEnter", point, rel);
            }
            touching.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
        }

        static void Send(Collider self, Collider other, string message, Vector3 point, Vector3 relative)
        {
            if (self.destroyed || other.destroyed) return;
            var collision = new Collision
            {
                collider = other,
                relativeVelocity = relative,
                contacts = new[] { new ContactPoint { point = point, thisCollider = self, otherCollider = other } }
            };
            // Only enabled behaviours get the message here, unlike Unity, which also sends
            // collision messages to disabled MonoBehaviours.
            foreach (MonoBehaviour mb in self.gameObject.GetComponents<MonoBehaviour>())
                if (mb.isActiveAndEnabled) Host.Call(mb, message, collision);
        }
    }
}

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }
}
