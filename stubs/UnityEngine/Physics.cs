// Headless stand-in for Unity's physics, only as far as the game's flow waits on it: raycasts against box
// colliders, and rigidbodies that fall under gravity and send OnCollisionEnter when they land on a collider.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component { }
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // Ray against the box in its own space: the slab test.
        internal bool Hit(Vector3 origin, Vector3 dir, out float distance)
        {
            distance = 0f;
            var inv = Quaternion.Inverse(transform.rotation);
            var s = transform.lossyScale;
            Vector3 o = inv * (origin - transform.position), d = inv * dir;
            o = new Vector3(o.x / s.x, o.y / s.y, o.z / s.z) - center;
            d = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float half = (i == 0 ? size.x : i == 1 ? size.y : size.z) * 0.5f;
                if (Mathf.Abs(di) < 1e-9f) { if (oi < -half || oi > half) return false; continue; }
                float t1 = (-half - oi) / di, t2 = (half - oi) / di;
                if (t1 > t2) { var tt = t1; t1 = t2; t2 = tt; }
                tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmax < 0f) return false;
            distance = Mathf.Max(tmin, 0f) * (inv * dir).magnitude / d.magnitude;
            return true;
        }
        internal bool Contains(Vector3 p)
        {
            var l = transform.InverseTransformPoint(p) - center;
            return Mathf.Abs(l.x) <= size.x * 0.5f && Mathf.Abs(l.y) <= size.y * 0.5f && Mathf.Abs(l.z) <= size.z * 0.5f;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public static class Physics
    {
        /// <summary>The project's gravity setting (Unity keeps it in the project, not in a script).</summary>
        public static Vector3 Gravity = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            var dir = direction.normalized;
            bool found = false;
            foreach (var go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                // Only BoxCollider components are tested, so a ray can never hit any other
                // Collider, unlike Unity, where every collider shape takes part.
                foreach (var c in go.GetComponents<BoxCollider>())
                    if (c.Hit(origin, dir, out var dist) && dist <= maxDistance && (!found || dist < hit.distance))
                    {
                        found = true;
                        hit = new RaycastHit { collider = c, distance = dist, point = origin + dir * dist };
                    }
            }
            return found;
        }

        internal static void Step(float dt)
        {
            if (dt <= 0f) return;
            foreach (var go in Engine.AllObjects())
            {
                var rb = go.GetComponent<Rigidbody>();
                if (rb == null || rb.isKinematic || !go.activeInHierarchy) continue;
                if (rb.useGravity) rb.velocity += Gravity * dt;
                if (rb.velocity.sqrMagnitude == 0f) continue;
                var from = go.transform.position;
                go.transform.position = from + rb.velocity * dt;
                if (rb.Land()) go.transform.position = from;
            }
        }
    }

    public class Rigidbody : Component
    {
        readonly HashSet<Collider> touching = new HashSet<Collider>();
        public Vector3 velocity;
        /// <summary>
        /// Step never reads angularVelocity or constraints, so bodies never rotate here, unlike
        /// Unity.
        /// </summary>
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;
        public RigidbodyConstraints constraints;

        /// <summary>
        /// The velocity changes at once, as if the force had acted for one 0.02 s step, while Unity
        /// gathers forces and applies them at the next physics step using Time.fixedDeltaTime.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force / mass * 0.02f; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }

        // A moving body that reaches a box collider of another object stops there (true): OnCollisionEnter
        // to both on the first contact.
        internal bool Land()
        {
            // Only the body's own position is tested against other objects' boxes, and the body
            // needs no collider of its own, while Unity sends OnCollisionEnter only between two
            // colliders.
            var p = transform.position;
            bool blocked = false;
            foreach (var go in Engine.AllObjects())
            {
                if (go.transform.IsChildOf(transform) || transform.IsChildOf(go.transform) || !go.activeInHierarchy) continue;
                foreach (var c in go.GetComponents<BoxCollider>())
                {
                    if (!c.Contains(p)) { touching.Remove(c); continue; }
                    blocked = true;
                    velocity = Vector3.zero;
                    if (!touching.Add(c)) continue;
                    gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = go }, SendMessageOptions.DontRequireReceiver);
                    go.SendMessage("OnCollisionEnter", new Collision { gameObject = gameObject }, SendMessageOptions.DontRequireReceiver);
                }
            }
            return blocked;
        }
    }
}
