// Stand-in for Unity's physics types: Rigidbody and colliders hold their values, colliders have
// bounds, Physics.Raycast tests enabled colliders on the masked layers and returns the nearest hit.
// No rigid body simulation and no collision/trigger callbacks (the physics engine is not rebuilt).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezePosition = 14,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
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

        public Vector3 center { get { return mCenter; } set { mCenter = value; } }
        public Vector3 size { get { return mExtents * 2f; } set { mExtents = value * 0.5f; } }
        public Vector3 extents { get { return mExtents; } set { mExtents = value; } }
        public Vector3 min { get { return mCenter - mExtents; } }
        public Vector3 max { get { return mCenter + mExtents; } }

        public bool Contains(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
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
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        // The force acts over one physics step, as Unity applies it.
        public void AddForce(Vector3 force)
        {
            velocity = velocity + force * (Time.fixedDeltaTime / mass);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        // Box in the object's local space that the collider occupies.
        internal virtual Bounds LocalBox
        {
            get { return new Bounds(Vector3.zero, Vector3.zero); }
        }

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBox;
                Vector3 e = local.extents;
                Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 hi = -lo;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    Vector3 w = transform.TransformPoint(corner);
                    lo = new Vector3(Math.Min(lo.x, w.x), Math.Min(lo.y, w.y), Math.Min(lo.z, w.z));
                    hi = new Vector3(Math.Max(hi.x, w.x), Math.Max(hi.y, w.y), Math.Max(hi.z, w.z));
                }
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
        public Transform transform { get { return mCollider != null ? mCollider.transform : null; } }
        public Rigidbody rigidbody { get { return mCollider != null ? mCollider.attachedRigidbody : null; } }
    }

    public struct ContactPoint
    {
        private Vector3 mPoint;
        private Vector3 mNormal;

        // Stand-in extra: there is no physics engine to make contacts, so tests may build them.
        public ContactPoint(Vector3 point, Vector3 normal)
        {
            mPoint = point;
            mNormal = normal;
        }

        public Vector3 point { get { return mPoint; } }
        public Vector3 normal { get { return mNormal; } }
    }

    public class Collision
    {
        private Collider mCollider;
        private ContactPoint[] mContacts;

        public Collision()
        {
            mContacts = new ContactPoint[0];
        }

        // Stand-in extra: there is no physics engine to report collisions, so tests may build them.
        public Collision(Collider collider, ContactPoint[] contacts)
        {
            mCollider = collider;
            mContacts = contacts ?? new ContactPoint[0];
        }

        public Collider collider { get { return mCollider; } }
        public GameObject gameObject { get { return mCollider != null ? mCollider.gameObject : null; } }
        public Transform transform { get { return mCollider != null ? mCollider.transform : null; } }
        public Rigidbody rigidbody { get { return mCollider != null ? mCollider.attachedRigidbody : null; } }
        public ContactPoint[] contacts { get { return mContacts; } }
        public Vector3 relativeVelocity { get; set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Vector3 origin, Vector3 direction)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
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
