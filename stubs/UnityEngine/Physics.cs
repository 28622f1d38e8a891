// Stand-in for Unity's physics types: Rigidbody and colliders hold their values,
// Physics.Raycast tests enabled colliders on the masked layers and returns the nearest hit.
// No rigid body simulation and no collision/trigger callbacks (the physics engine is not rebuilt).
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
