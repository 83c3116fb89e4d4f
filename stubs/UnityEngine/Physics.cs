// Stand-in for Unity's physics (Rigidbody, Collider, BoxCollider, SphereCollider, MeshCollider, Collision):
// velocities are integrated each frame and contacts come from the host (Touch/Leave); no collision solver.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        internal Vector3 force, impulse;

        public Rigidbody() { PhysicsWorld.bodies.Add(this); }

        // Forces wait for the next physics step, as in Unity.
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force) force += f;
            else impulse += f;
        }
    }

    // Bounds follow the object's position and localScale; rotation is ignored.
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.one;

        public Bounds bounds => new Bounds(transform.position + Vector3.Scale(LocalCenter, transform.localScale), Vector3.Scale(LocalSize, transform.localScale));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 LocalSize => Vector3.one * (2f * radius);
    }

    public class MeshCollider : Collider { }

    public class Collision
    {
        public readonly Collider collider;

        public Collision(Collider other) { collider = other; }

        public GameObject gameObject => collider.gameObject;
    }

    public static class PhysicsWorld
    {
        // One entry per side of a touching pair; floorY is the body's y when the contact began.
        private sealed class Contact
        {
            public GameObject self, other;
            public bool trigger;
            public float floorY;
        }

        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        private static readonly List<Contact> contacts = new List<Contact>();

        internal static void Step(float dt)
        {
            bodies.RemoveAll(rb => rb == null || rb.gameObject == null);
            contacts.RemoveAll(c => c.self == null || c.other == null);
            foreach (Rigidbody rb in bodies.ToArray())
            {
                Vector3 force = rb.force, impulse = rb.impulse;
                rb.force = rb.impulse = Vector3.zero;
                if (rb.isKinematic || !rb.gameObject.activeInHierarchy) continue;
                Vector3 v = rb.velocity + force / rb.mass * dt + impulse / rb.mass;
                if (rb.useGravity) v.y -= 9.81f * dt;
                Vector3 pos = rb.transform.position + v * dt;
                Contact under = null;
                foreach (Contact c in contacts)
                {
                    if (ReferenceEquals(c.self, rb.gameObject) && !c.trigger && Solid(c.self) && Solid(c.other) && (under == null || c.floorY > under.floorY)) under = c;
                }
                if (under != null && pos.y < under.floorY)
                {
                    // Coming back down onto what it stands on is a new collision, as a landing is in Unity.
                    if (rb.transform.position.y > under.floorY) Collide(under.self, under.other);
                    pos.y = under.floorY;
                    if (v.y < 0f) v.y = 0f;
                }
                rb.velocity = v;
                rb.transform.position = pos;
            }
        }

        // A contact holds a body up only while both objects are active and their colliders enabled.
        private static bool Solid(GameObject go)
        {
            Collider c = go.GetComponent<Collider>();
            return go.activeInHierarchy && c != null && c.enabled;
        }

        // Both objects need an enabled collider on an active object, as in Unity; each touch is a new meeting.
        public static void Touch(GameObject a, GameObject b)
        {
            if (a == null || b == null || !Solid(a) || !Solid(b)) return;
            contacts.RemoveAll(c => Pair(c, a, b) || Pair(c, b, a));
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            bool trigger = ca.isTrigger || cb.isTrigger;
            contacts.Add(new Contact { self = a, other = b, trigger = trigger, floorY = a.transform.position.y });
            contacts.Add(new Contact { self = b, other = a, trigger = trigger, floorY = b.transform.position.y });
            if (trigger)
            {
                a.SendToScripts("OnTriggerEnter", cb);
                b.SendToScripts("OnTriggerEnter", ca);
            }
            else Collide(a, b);
        }

        private static void Collide(GameObject a, GameObject b)
        {
            a.SendToScripts("OnCollisionEnter", new Collision(b.GetComponent<Collider>()));
            b.SendToScripts("OnCollisionEnter", new Collision(a.GetComponent<Collider>()));
        }

        private static bool Pair(Contact c, GameObject self, GameObject other) { return ReferenceEquals(c.self, self) && ReferenceEquals(c.other, other); }

        // Only a touching pair can leave; once a side is gone, nothing is heard.
        public static void Leave(GameObject a, GameObject b)
        {
            Contact ab = contacts.Find(c => Pair(c, a, b));
            if (ab == null) return;
            contacts.RemoveAll(c => Pair(c, a, b) || Pair(c, b, a));
            if (a == null || b == null) return;
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            string message = ab.trigger ? "OnTriggerExit" : "OnCollisionExit";
            a.SendToScripts(message, ab.trigger ? (object)cb : new Collision(cb));
            b.SendToScripts(message, ab.trigger ? (object)ca : new Collision(ca));
        }
    }
}
