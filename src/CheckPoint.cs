/*
 * Plain record for one track checkpoint: its position, rotation, neighbouring ids and distance
 * from the start. Forward, up, left and right directions are all derived from mRotation.
 */
using UnityEngine;

public class CheckPoint
{
    public int mId;
    public Vector3 mPoint;
    public Quaternion mRotation;
    public int mPrevId;
    public int mNextId;
    public float mDistanceToZero;
    /// <summary>
    /// Static, so one value is shared by every checkpoint.
    /// </summary>
    public static float mDistanceOneLap; // 一圈的长度

    public CheckPoint()
    {
        mId = 0;
        mPoint = Vector3.zero;
        mRotation = Quaternion.identity;
        mPrevId = 0;
        mNextId = 0;
        mDistanceToZero = 0;
    }

    public Vector3 GetPoint()
    {
        return mPoint;
    }

    public Vector3 GetDirection()
    {
        return mRotation * Vector3.forward;
    }

    public Vector3 GetUpDir()
    {
        return mRotation * Vector3.up;
    }

    public Vector3 GetLeftDir()
    {
        return mRotation * Vector3.left;
    }

    public Vector3 GetRightDir()
    {
        return mRotation * Vector3.right;
    }
}
