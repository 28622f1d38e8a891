using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// When a detector runs: every frame, on every move, or once when the touch ends.
    /// </summary>
    public enum EGestureDetectState
    {
        PerFrame,
        PerMove,
        EndOfTouch,
    }

    public enum EGestureDirection
    {
        None,
        Right,
        LowerRightDiagonal,
        Down,
        LowerLeftDiagonal,
        Left,
        UpperLeftDiagonal,
        Up,
        UpperRightDiagonal,
    }

    /// <summary>
    /// One touch being tracked by GestureListener, and what a detector made of it (mDir, mVel).
    /// </summary>
    public struct GestureData
    {
        public const int DEFAULT_TOUCH_ID = -9999;

        public bool mStartDetect;
        public int mTouchId;
        public Vector2 mStartPos;
        public Vector2 mCurrentPos;
        public float mStartTime;
        /// 拖动总时间
        public float mDragTime;
        /// 开始以来的总拖动
        public Vector2 mDragOffset;
        /// 本次移动事件的拖动
        public Vector2 mDragPerMove;
        /// 本帧的拖动
        public Vector2 mDragPerUpdate;
        public EGestureDirection mDir;
        /// 速度(每秒), CalculateVel 算出
        public Vector2 mVel;

        /// <summary>
        /// No touch tracked: the touch id is DEFAULT_TOUCH_ID and every amount is zero.
        /// </summary>
        public void Reset()
        {
            mStartDetect = false;
            mTouchId = DEFAULT_TOUCH_ID;
            mStartPos = Vector2.zero;
            mCurrentPos = Vector2.zero;
            mStartTime = 0f;
            mDragTime = 0f;
            mDragOffset = Vector2.zero;
            mDragPerMove = Vector2.zero;
            mDragPerUpdate = Vector2.zero;
            mDir = EGestureDirection.None;
            mVel = Vector2.zero;
        }

        /// <summary>
        /// The drag speed that the state looks at: this frame's drag over the frame time
        /// (PerFrame), this move's drag over the frame time (PerMove), or the whole drag over the
        /// whole drag time (EndOfTouch). Zero when that time is zero.
        /// </summary>
        public void CalculateVel(EGestureDetectState state)
        {
            Vector2 drag = Vector2.zero;
            float t = 0f;
            switch (state)
            {
            case EGestureDetectState.PerFrame:
                drag = mDragPerUpdate;
                t = RealTime.deltaTime;
                break;
            case EGestureDetectState.PerMove:
                drag = mDragPerMove;
                t = RealTime.deltaTime;
                break;
            case EGestureDetectState.EndOfTouch:
                drag = mDragOffset;
                t = mDragTime;
                break;
            }
            mVel = t > 0f ? drag * (1f / t) : Vector2.zero;
        }
    }

    public interface IGestureDetect
    {
        EGestureDetectState DetectState { get; }
        void CalculateGesture(GestureData data);
    }

    public interface IGestureResult
    {
        void NotifyGesture(GestureData data);
    }
}
