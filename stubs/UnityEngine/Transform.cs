// Stand-in for Unity's UnityEngine.Transform: parent/child hierarchy with local and world
// position, rotation and scale, Find by path, SetParent, directions and Rotate.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Self is declared here; Unity's Space also has World = 0, and any value other than Self
    /// takes the world branch of Rotate.
    /// </summary>
    public enum Space
    {
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        internal Vector3 mLocalPosition = Vector3.zero;
        internal Quaternion mLocalRotation = Quaternion.identity;
        internal Vector3 mLocalScale = Vector3.one;

        /// <summary>
        /// Not part of Unity's API: copies other's parent link and local values, and appends
        /// other's children to this list without removing them from other or changing their parent.
        /// </summary>
        internal virtual void CopyFrom(Transform other)
        {
            mParent = other.mParent;
            mChildren.AddRange(other.mChildren);
            mLocalPosition = other.mLocalPosition;
            mLocalRotation = other.mLocalRotation;
            mLocalScale = other.mLocalScale;
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return mChildren.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= mChildren.Count) throw new UnityException("Transform child out of bounds");
            return mChildren[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == this) return;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            if (mParent != null) mParent.mChildren.Remove(this);
            mParent = parent;
            if (parent != null) parent.mChildren.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
                mLocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
            if (parent != null) mGameObject.mDontDestroyOnLoad = false;
            mGameObject.SyncHierarchy();
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform found = null;
                foreach (Transform child in t.mChildren)
                {
                    if (child.name == part)
                    {
                        found = child;
                        break;
                    }
                }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return mChildren.ToArray().GetEnumerator();
        }

        // ---- local values ----

        public Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return mLocalRotation; }
            set { mLocalRotation = value.Normalized(); }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return mLocalRotation.eulerAngles; }
            set { mLocalRotation = Quaternion.Euler(value); }
        }

        // ---- world values ----

        public Vector3 position
        {
            get { return mParent != null ? mParent.TransformPoint(mLocalPosition) : mLocalPosition; }
            set { mLocalPosition = mParent != null ? mParent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return mParent != null ? mParent.rotation * mLocalRotation : mLocalRotation; }
            set { mLocalRotation = (mParent != null ? Quaternion.Inverse(mParent.rotation) * value : value).Normalized(); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Multiplies local scales up the parent chain and ignores rotation, so it matches Unity's
        /// lossyScale only when no rotated ancestor has a non-uniform scale.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                if (mParent == null) return mLocalScale;
                return Vector3.Scale(mParent.lossyScale, mLocalScale);
            }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        // ---- conversions ----

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, position);
            return mParent != null ? mParent.TransformPoint(p) : p;
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = mParent != null ? mParent.InverseTransformPoint(position) : position;
            Vector3 q = Quaternion.Inverse(mLocalRotation) * (p - mLocalPosition);
            return new Vector3(Div(q.x, mLocalScale.x), Div(q.y, mLocalScale.y), Div(q.z, mLocalScale.z));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        // ---- movement ----

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = mLocalRotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            Rotate(axis, angle, Space.Self);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) localRotation = mLocalRotation * q;
            else rotation = q * rotation;
        }
    }

    public class UnityException : System.Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
