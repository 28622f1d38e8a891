/*
 * Moves an object around the checkpoint loop at a fixed speed, keeping its starting sideways
 * offset from the checkpoint line. Start measures that signed offset, and RefreshTarget builds
 * each segment from the current and next checkpoints shifted along their right directions. Update
 * advances the distance covered, interpolates position and rotation, moves to the next segment
 * once the current one is covered, and then follows ground on layer 10 with a raycast.
 */
using UnityEngine;

public class MafengwoBehaviour : MonoBehaviour
{
    private Transform mTrans;
    private float mSpeed;
    private float mOffset;
    private float mCurCPLength;
    private Vector3 mStartPos = Vector3.zero;
    private Vector3 mTargetPos = Vector3.zero;
    private Quaternion mStartRot = Quaternion.identity;
    private Quaternion mTargetRot = Quaternion.identity;
    private float mMovePass = 0;
    private float mCPDis = 0;
    /// <summary>
    /// Must index mCheckPointList before Start runs, because Start reads this checkpoint and the
    /// one after it.
    /// </summary>
    public int mCurCPId = 0;

	// Use this for initialization
	void Start ()
    {
        mTrans = transform;
        CheckPoint curCheckPoint = GetCurCP();
        CheckPoint nextCheckPoint = GetNextCP();
        mOffset = DisPoint2Line(mTrans.position, curCheckPoint.GetPoint(), nextCheckPoint.GetPoint());
        // The sign follows Unity's left-handed cross product. A point to the right of a forward
        // segment gives a positive y, which matches the GetRightDir() * mOffset used in
        // RefreshTarget.
        if(Vector3.Cross(nextCheckPoint.GetPoint() - curCheckPoint.GetPoint(), mTrans.position - curCheckPoint.GetPoint()).y < 0)
        {
            mOffset *= -1;
        }
        RefreshTarget(true);
        // Speed in units per second, used by Update.
        mSpeed = 150;
    }

    void RefreshTarget(bool initFirst = false)
    {
        // Advances only after the current segment is fully covered, wrapping from the last
        // checkpoint to 0. With initFirst the first segment starts at mCurCPId itself.
        if(mMovePass >= mCPDis)
        {
            if (!initFirst)
            {
                if (mCurCPId >= LogicGame.instance.mCheckPointList.Count - 1)
                {
                    this.mCurCPId = 0;
                }
                else
                {
                    this.mCurCPId++;
                }
            }

            CheckPoint curCheckPoint = GetCurCP();
            CheckPoint nextCheckPoint = GetNextCP();
            mStartPos = curCheckPoint.GetPoint() + curCheckPoint.GetRightDir() * mOffset;
            mTargetPos = nextCheckPoint.GetPoint() + nextCheckPoint.GetRightDir() * mOffset;
            mStartRot = curCheckPoint.mRotation;
            mTargetRot = nextCheckPoint.mRotation;
            // The distance from the current position to the new start counts as already covered.
            // At Start, an object 5 units from the start point begins 5 units into the segment.
            mMovePass = (mTrans.position - mStartPos).magnitude;
            mCPDis = (mTargetPos - mStartPos).magnitude;
        }
    }

    void Update()
    {
        float dltT = Time.deltaTime;
        mMovePass += mSpeed * dltT;
        // Lerp clamps at 1, so once the segment is covered the object holds at the target until
        // RefreshTarget moves it on.
        float dltPercent = mMovePass / mCPDis;
        mTrans.rotation = Quaternion.Lerp(mStartRot, mTargetRot, dltPercent);
        mTrans.position = Vector3.Lerp(mStartPos, mTargetPos, dltPercent);
        RefreshTarget();

        RaycastHit hitInfo;
        Vector3 downDir = mTrans.TransformDirection(Vector3.down);
        Vector3 upStart = mTrans.position + Vector3.up;
        // Casts 10 units along the object's down from 1 unit above, against layer 10 only. On a
        // hit at distance 3 with downward pointing straight down, the ground is 2 below, and
        // moving 1.32 leaves the object 0.68 above it. With no hit, it drops 1 unit per frame.
        if (Physics.Raycast(upStart, downDir, out hitInfo, 10, 1 << 10))
        {
            mTrans.position += downDir * (hitInfo.distance - 1.68f);
        }
        else
        {
            mTrans.position -= downDir;
        }
    }

    /// <summary>
    /// Unsigned distance from point to the infinite line through the two points. The side is
    /// resolved by the caller.
    /// </summary>
    float DisPoint2Line(Vector3 point, Vector3 linePoint1, Vector3 linePoint2)
    {
        Vector3 vec1 = point - linePoint1;
        Vector3 vec2 = linePoint2 - linePoint1; // 线端点1到端点2的矢量
        Vector3 vecProj = Vector3.Project(vec1, vec2); // 矢量vec1在矢量vec2的投影
        // Perpendicular distance, from the Pythagorean relation between the full vector and its
        // projection. On the line rounding can make the difference slightly negative, so it is
        // taken as at least 0.
        float dist = Mathf.Sqrt(Mathf.Max(0f, Mathf.Pow(Vector3.Magnitude(vec1), 2) - Mathf.Pow(Vector3.Magnitude(vecProj), 2))); // 点到垂点的距离的平方=|vec1|^2-|vecProj|^2
        return dist;
    }

    CheckPoint GetCurCP()
    {
        return LogicGame.instance.mCheckPointList[mCurCPId];
    }

    /// <summary>
    /// Returns the checkpoint n + 1 ahead, wrapping once. With 10 checkpoints, id 9 and n = 0, this
    /// gives index 0.
    /// </summary>
    CheckPoint GetNextCP(int n = 0)
    {
        CheckPoint next;
        int length = LogicGame.instance.mCheckPointList.Count;
        if (mCurCPId + (n + 1) < length)
        {
            next = LogicGame.instance.mCheckPointList[mCurCPId + (n + 1)];
        }
        else
        {
            next = LogicGame.instance.mCheckPointList[mCurCPId + n + 1 - length];
        }
        return next;
    }

    /// <summary>
    /// Direction of the checkpoint before the current one, using the last checkpoint when the
    /// current id is 0.
    /// </summary>
    Vector3 GetCurCPLineDir()
    {
        CheckPoint cp;
        if (mCurCPId - 1 < 0)
        {
            cp = LogicGame.instance.mCheckPointList[LogicGame.instance.mCheckPointList.Count - 1];
        }
        else
        {
            cp = LogicGame.instance.mCheckPointList[mCurCPId - 1];
        }

        return cp.GetDirection();
    }

    /// <summary>
    /// Looks up the checkpoint whose mId equals mCurCPId and checks that the position is at or past
    /// its plane and at or before the next checkpoint's plane. Otherwise it steps the id back (r
    /// &lt;= 0) or forward, wrapping, and searches again until both hold.
    /// </summary>
    void UpdateCurCheckPointId()
    {
        int jMax = LogicGame.instance.mCheckPointList.Count;

        CheckPoint cp, cp2;
        float r, r2;

        bool bOk = false;

        while (!bOk)
        {
            for (int j = 0; j < jMax; ++j)
            {
                cp = LogicGame.instance.mCheckPointList[j];
                if (cp.mId == this.mCurCPId)
                {
                    if (j + 1 < jMax)
                        cp2 = LogicGame.instance.mCheckPointList[j + 1];
                    else
                        cp2 = LogicGame.instance.mCheckPointList[0];

                    r = Vector3.Dot(cp.GetDirection(), this.mTrans.position - cp.GetPoint());
                    r2 = Vector3.Dot(cp2.GetDirection(), this.mTrans.position - cp2.GetPoint());

                    if (r >= 0 && r2 <= 0)
                    {
                        bOk = true;
                        break;
                    }
                    else
                    {
                        if (r <= 0)
                        {
                            this.mCurCPId--;
                        }
                        else
                        {
                            this.mCurCPId++;
                        }
                        if (this.mCurCPId >= jMax) this.mCurCPId = 0;
                        else if (this.mCurCPId < 0) this.mCurCPId = jMax - 1;

                        break;
                    }

                }
            }
        }

    }
}
