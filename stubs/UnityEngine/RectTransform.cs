// Stand-in for Unity's UnityEngine.RectTransform: anchors, pivot, sizeDelta, anchoredPosition,
// rect and SetInsetAndSizeFromParentEdge, laid over the Transform's local position.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        internal Vector2 mAnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 mAnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 mPivot = new Vector2(0.5f, 0.5f);
        internal Vector2 mSizeDelta = new Vector2(100f, 100f);

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            RectTransform rt = other as RectTransform;
            if (rt == null) return;
            mAnchorMin = rt.mAnchorMin;
            mAnchorMax = rt.mAnchorMax;
            mPivot = rt.mPivot;
            mSizeDelta = rt.mSizeDelta;
        }

        private RectTransform ParentRect
        {
            get { return parent as RectTransform; }
        }

        public Vector2 sizeDelta
        {
            get { return mSizeDelta; }
            set { mSizeDelta = value; }
        }

        // Point in the parent's local space that anchoredPosition is measured from.
        private Vector2 AnchorReference()
        {
            RectTransform p = ParentRect;
            if (p == null) return Vector2.zero;
            Rect pr = p.rect;
            float rx = Mathf.Lerp(mAnchorMin.x, mAnchorMax.x, mPivot.x);
            float ry = Mathf.Lerp(mAnchorMin.y, mAnchorMax.y, mPivot.y);
            return new Vector2(pr.x + pr.width * rx, pr.y + pr.height * ry);
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 r = AnchorReference();
                return new Vector2(mLocalPosition.x - r.x, mLocalPosition.y - r.y);
            }
            set
            {
                Vector2 r = AnchorReference();
                mLocalPosition = new Vector3(value.x + r.x, value.y + r.y, mLocalPosition.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector3(a.x, a.y, mLocalPosition.z);
            }
            set
            {
                anchoredPosition = new Vector2(value.x, value.y);
                mLocalPosition.z = value.z;
            }
        }

        public Rect rect
        {
            get
            {
                float w = mSizeDelta.x;
                float h = mSizeDelta.y;
                RectTransform p = ParentRect;
                if (p != null)
                {
                    Rect pr = p.rect;
                    w += pr.width * (mAnchorMax.x - mAnchorMin.x);
                    h += pr.height * (mAnchorMax.y - mAnchorMin.y);
                }
                return new Rect(-mPivot.x * w, -mPivot.y * h, w, h);
            }
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = (edge == Edge.Top || edge == Edge.Bottom) ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchorValue = end ? 1f : 0f;

            Vector2 min = mAnchorMin;
            Vector2 max = mAnchorMax;
            min[axis] = anchorValue;
            max[axis] = anchorValue;
            mAnchorMin = min;
            mAnchorMax = max;

            Vector2 size2 = mSizeDelta;
            size2[axis] = size;
            mSizeDelta = size2;

            Vector2 pos = anchoredPosition;
            pos[axis] = end ? -inset - size * (1f - mPivot[axis]) : inset + size * mPivot[axis];
            anchoredPosition = pos;
        }
    }
}
