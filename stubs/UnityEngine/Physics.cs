// Stand-in for Unity's physics types: Rigidbody and colliders hold their values,
// Physics.Raycast tests enabled colliders on the masked layers and returns the nearest hit, and each
// physics step sends OnTriggerEnter/OnTriggerExit when a trigger's box and a collider under a
// Rigidbody start or stop overlapping. No rigid body simulation and no collision callbacks (the
// physics engine is not rebuilt).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyConstraints
    {
        FreezeAll = 126
    }

    public struct Ray
    {
        private Vector3 mOrigin;
        private Vector3 mDirection;

        public Ray(Vector3 origin, Vector3 direction)
        {
            mOrigin = origin;
            mDirection = direction.normalized;
        }

        public Vector3 origin { get { return mOrigin; } set { mOrigin = value; } }
        public Vector3 direction { get { return mDirection; } set { mDirection = value.normalized; } }

        public Vector3 GetPoint(float distance)
        {
            return mOrigin + mDirection * distance;
        }
    }

    public struct Bounds
    {
        private Vector3 mCenter;
        private Vector3 mExtents;

        public Bounds(Vector3 center, Vector3 size)
        {
            mCenter = center;
            mExtents = size * 0.5f;
        }

        public Vector3 size { get { return mExtents * 2f; } set { mExtents = value * 0.5f; } }
        public Vector3 min { get { return mCenter - mExtents; } }
        public Vector3 max { get { return mCenter + mExtents; } }

        internal bool Intersects(Bounds other)
        {
            for (int axis = 0; axis < 3; axis++)
            {
                if (max[axis] < other.min[axis] || other.max[axis] < min[axis]) return false;
            }
            return true;
        }
    }

    public class PhysicMaterial : Object
    {
    }

    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 velocity { get; set; }

        // The force acts over one physics step, as Unity applies it.
        public void AddForce(Vector3 force)
        {
            // Velocity changes here at the moment of the call. Unity instead applies accumulated
            // forces during the next simulation step, so velocity read right after AddForce still
            // shows the old value there.
            velocity = velocity + force * (Time.fixedDeltaTime / mass);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }

        // Box in the object's local space that the collider occupies.
        internal virtual Bounds LocalBox
        {
            get { return new Bounds(Vector3.zero, Vector3.zero); }
        }

        // The Rigidbody on the collider's object or a parent, or null.
        internal Rigidbody Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        // The world-space box around the collider's box.
        internal Bounds WorldBounds
        {
            get
            {
                Bounds box = LocalBox;
                Vector3 lo = Vector3.one * float.PositiveInfinity;
                Vector3 hi = Vector3.one * float.NegativeInfinity;
                for (int corner = 0; corner < 8; corner++)
                {
                    Vector3 local = box.min;
                    for (int axis = 0; axis < 3; axis++)
                    {
                        if ((corner & (1 << axis)) != 0) local[axis] = box.max[axis];
                    }
                    Vector3 world = transform.TransformPoint(local);
                    for (int axis = 0; axis < 3; axis++)
                    {
                        lo[axis] = Math.Min(lo[axis], world[axis]);
                        hi[axis] = Math.Max(hi[axis], world[axis]);
                    }
                }
                // The result is an axis-aligned box around the transformed corners. For a rotated
                // collider it is larger than the collider, so StepTriggers can report overlaps
                // that Unity's exact shape test would not.
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }

        // Ray against the collider's box in local space; distance and normal in world space.
        internal bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Bounds box = LocalBox;
            if (box.size == Vector3.zero) return false;
            Transform t = transform;
            Vector3 o = t.InverseTransformPoint(origin);
            Vector3 d = t.InverseTransformPoint(origin + direction) - o;
            Vector3 lo = box.min, hi = box.max;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axisHit = -1;
            float sign = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(d[axis]) < 1e-12f)
                {
                    if (o[axis] < lo[axis] || o[axis] > hi[axis]) return false;
                    continue;
                }
                float t1 = (lo[axis] - o[axis]) / d[axis];
                float t2 = (hi[axis] - o[axis]) / d[axis];
                float s = -1f;
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                    s = 1f;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    axisHit = axis;
                    sign = s;
                }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            if (tMax < 0f || tMin < 0f || axisHit < 0) return false;
            Vector3 localPoint = o + d * tMin;
            Vector3 worldPoint = t.TransformPoint(localPoint);
            float distance = Vector3.Distance(origin, worldPoint);
            if (distance > maxDistance) return false;
            Vector3 localNormal = Vector3.zero;
            localNormal[axisHit] = sign;
            hit.mPoint = worldPoint;
            hit.mNormal = t.TransformDirection(localNormal).normalized;
            hit.mDistance = distance;
            hit.mCollider = this;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds LocalBox
        {
            get { return new Bounds(center, size); }
        }
    }

    // The mesh itself is art that is not written; center/size (stand-in extras) give the collider a box.
    public class MeshCollider : Collider
    {
        public Vector3 center { get; set; }
        /// <summary>
        /// Size defaults to zero here, which gives an empty box, so Collider.Raycast returns false
        /// at once and this collider is never hit. A real MeshCollider is hit on its mesh.
        /// </summary>
        public Vector3 size { get; set; }

        internal override Bounds LocalBox
        {
            get { return new Bounds(center, size); }
        }
    }

    public struct RaycastHit
    {
        internal Vector3 mPoint;
        internal Vector3 mNormal;
        internal float mDistance;
        internal Collider mCollider;

        public Vector3 point { get { return mPoint; } set { mPoint = value; } }
        public Vector3 normal { get { return mNormal; } set { mNormal = value; } }
        public float distance { get { return mDistance; } set { mDistance = value; } }
        public Collider collider { get { return mCollider; } }
    }

    public struct ContactPoint
    {
        private Vector3 mPoint;
        private Vector3 mNormal;

        public Vector3 point { get { return mPoint; } }
        public Vector3 normal { get { return mNormal; } }
    }

    public class Collision
    {
        private Collider mCollider;
        private ContactPoint[] mContacts;

        public Collider collider { get { return mCollider; } }
        public GameObject gameObject { get { return mCollider != null ? mCollider.gameObject : null; } }
        public ContactPoint[] contacts { get { return mContacts; } }
    }

    public static class Physics
    {
        // Pairs (trigger, collider under a Rigidbody) whose boxes overlapped at the last physics step.
        private static List<KeyValuePair<Collider, Collider>> sTouching = new List<KeyValuePair<Collider, Collider>>();

        // Called by the frame loop after each FixedUpdate step.
        internal static void StepTriggers()
        {
            // Each collider with its world box, worked out once a step.
            List<KeyValuePair<Collider, Bounds>> triggers = new List<KeyValuePair<Collider, Bounds>>();
            List<KeyValuePair<Collider, Bounds>> bodies = new List<KeyValuePair<Collider, Bounds>>();
            foreach (GameObject go in GameObject.sSceneObjects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.mComponents)
                {
                    Collider col = c as Collider;
                    if (col == null || !col.enabled || col.mDestroyed) continue;
                    bool isBody = col.Body != null;
                    if (!col.isTrigger && !isBody) continue;
                    KeyValuePair<Collider, Bounds> entry = new KeyValuePair<Collider, Bounds>(col, col.WorldBounds);
                    if (col.isTrigger) triggers.Add(entry);
                    if (isBody) bodies.Add(entry);
                }
            }
            List<KeyValuePair<Collider, Collider>> touching = new List<KeyValuePair<Collider, Collider>>();
            foreach (KeyValuePair<Collider, Bounds> trigger in triggers)
            {
                foreach (KeyValuePair<Collider, Bounds> body in bodies)
                {
                    // A pair is formed only when the non-trigger side is under a Rigidbody. Unity
                    // also sends trigger events when only the trigger's own object has the
                    // Rigidbody and the other collider is static.
                    if (body.Key != trigger.Key && trigger.Value.Intersects(body.Value)) touching.Add(new KeyValuePair<Collider, Collider>(trigger.Key, body.Key));
                }
            }
            foreach (KeyValuePair<Collider, Collider> pair in touching)
            {
                if (!sTouching.Contains(pair)) SendTrigger("OnTriggerEnter", pair.Key, pair.Value);
            }
            foreach (KeyValuePair<Collider, Collider> pair in sTouching)
            {
                // A collider that is disabled or whose object is deactivated drops out of the
                // touching list, so here it gets OnTriggerExit. Unity sends no exit event when a
                // collider inside a trigger is deactivated or destroyed.
                if (!touching.Contains(pair) && !pair.Key.mDestroyed && !pair.Value.mDestroyed) SendTrigger("OnTriggerExit", pair.Key, pair.Value);
            }
            sTouching = touching;
        }

        // To the scripts of the Rigidbody's object with the trigger, and of the trigger's object with the other.
        private static void SendTrigger(string message, Collider trigger, Collider other)
        {
            Rigidbody body = other.Body;
            if (body == null) return;
            foreach (MonoBehaviour mb in body.gameObject.GetComponents<MonoBehaviour>()) FrameLoop.CallMessage(mb, message, trigger);
            foreach (MonoBehaviour mb in trigger.gameObject.GetComponents<MonoBehaviour>()) FrameLoop.CallMessage(mb, message, other);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            bool found = false;
            foreach (GameObject go in GameObject.sSceneObjects)
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
                foreach (Component c in go.mComponents)
                {
                    Collider col = c as Collider;
                    if (col == null || !col.enabled || col.mDestroyed) continue;
                    RaycastHit hit;
                    if (col.Raycast(origin, dir, maxDistance, out hit) && (!found || hit.distance < hitInfo.distance))
                    {
                        hitInfo = hit;
                        found = true;
                    }
                }
            }
            return found;
        }
    }
}
