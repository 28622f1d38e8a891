/*
 * Tracks one touch through gesture begin, move and end events and runs the registered
 * IGestureDetect instances against the accumulated GestureData. Detectors run at three points:
 * every frame in Update, on each move, and at the end of a touch. A detector runs only when its
 * DetectState equals the current point. Start registers the component as the static instance,
 * keeps it across scene loads and creates a SampleGestureDetector, which is also the target of
 * AddResultListener and RemoveResultListener. The detector list uses the same lock-and-queue
 * scheme as GestureDetectBase, so detectors can be added or removed during a pass.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


namespace UGUI
{
    public interface IGestureBegin : IEventSystemHandler
    {
        void OnBegin(GestureEventData eventData);
    }

    public interface IGestureMove : IEventSystemHandler
    {
        void OnMove(GestureEventData eventData);
    }

    public interface IGestureEnd : IEventSystemHandler
    {
        void OnEnd(GestureEventData eventData);
    }

    public interface IGestureNoTouch : IEventSystemHandler
    {
        void OnNoTouch();
    }

    public class GestureListener : MonoBehaviour
        , IGestureBegin
        , IGestureMove
        , IGestureEnd
        , IGestureNoTouch
    {
        private List<IGestureDetect> mList;
        private List<IGestureDetect> mAddList;
        private List<IGestureDetect> mDeleteList;
        private bool mLockList;

        private GestureData mGestureData;
        private GestureDetectBase mDetector;

        public GestureListener()
        {
            mList = new List<IGestureDetect>();
            mAddList = new List<IGestureDetect>();
            mDeleteList = new List<IGestureDetect>();
            mGestureData = new GestureData();
            // OnEnd and OnNoTouch return the data to this same reset state after every touch.
            mGestureData.Reset();
        }

        private static readonly EGestureDirection[] AngleToDirectionMap = new EGestureDirection[]
		{
			EGestureDirection.Right,
			EGestureDirection.LowerRightDiagonal,
			EGestureDirection.Down,
			EGestureDirection.LowerLeftDiagonal,
			EGestureDirection.Left,
			EGestureDirection.UpperLeftDiagonal,
			EGestureDirection.Up,
			EGestureDirection.UpperRightDiagonal,
		};

        /// <summary>
        /// Set in Start, so instance is null before the first Start; if several listeners start,
        /// the last one wins.
        /// </summary>
        static GestureListener mInstance = null;
        public GestureDetectBase pDetector
        {
            get { return mDetector; }
        }

        public static GestureListener instance
        {
            get { return mInstance; }
        }

        public void AddResultListener(IGestureResult listener)
        {
            // Ignored until Start has created the detector.
            if (pDetector != null)
            {
                pDetector.Add(listener);
            }
        }

        public void RemoveResultListener(IGestureResult listener)
        {
            if (pDetector != null)
            {
                pDetector.Remove(listener);
            }
        }

        public void Start()
        {
            // Keeps this object, and with it the tracked state and detectors, across scene loads.
            DontDestroyOnLoad(this.gameObject);

            mInstance = this;
            mDetector = new SampleGestureDetector();
            Add(mDetector);
        }

        public void Update()
        {

            // Runs only while a touch is tracked, so mDragTime totals the time since OnBegin.
            if (mGestureData.mStartDetect)
            {
                mGestureData.mDragTime += RealTime.deltaTime;
                Process_CalculateGesture(EGestureDetectState.PerFrame);
                // Cleared after the per-frame pass, so mDragPerUpdate holds only movement since
                // the last frame. Example: moves of (3,0) and (2,1) within one frame give
                // per-frame detectors (5,1).
                mGestureData.mDragPerUpdate = Vector2.zero;
            }
        }

        public void OnBegin(GestureEventData eventData)
        {
            // Starts tracking only when no touch is held, so a second finger's begin is ignored
            // while the first is down.
            if (mGestureData.mTouchId == GestureData.DEFAULT_TOUCH_ID)
            {
                if (mGestureData.mStartDetect == false)
                {
                    mGestureData.mTouchId = eventData.mTouchId;
                    mGestureData.mStartDetect = true;
                    mGestureData.mStartPos = eventData.mData.position;
                    mGestureData.mStartTime = RealTime.time;
                }
            }
        }

        public void OnMove(GestureEventData eventData)
        {
            if (mGestureData.mStartDetect)
            {
                // Only the tracked touch counts. mDragOffset totals movement since begin,
                // mDragPerUpdate totals it since the last frame, and mDragPerMove holds this
                // event's delta alone.
                if (mGestureData.mTouchId == eventData.mTouchId)
                {
                    mGestureData.mDragOffset += eventData.mData.delta;
                    mGestureData.mDragPerUpdate += eventData.mData.delta;
                    mGestureData.mDragPerMove = eventData.mData.delta;
                    mGestureData.mCurrentPos = eventData.mData.position;
                    Process_CalculateGesture(EGestureDetectState.PerMove);
                }
            }
        }

        public void OnEnd(GestureEventData eventData)
        {
            if (mGestureData.mTouchId == eventData.mTouchId)
            {
                if (mGestureData.mStartDetect)
                {
                    // End-of-touch detectors run before Reset, so they see the final totals.
                    Process_CalculateGesture(EGestureDetectState.EndOfTouch);
                    mGestureData.Reset();
                }
            }
        }

        public void OnNoTouch()
        {
            // Ends tracking whenever a touch id is held, with no id match needed, running
            // end-of-touch detectors before the reset.
            if (mGestureData.mTouchId != GestureData.DEFAULT_TOUCH_ID)
            {
                Process_CalculateGesture(EGestureDetectState.EndOfTouch);
                mGestureData.Reset();
            }
        }

        void Process_CalculateGesture(EGestureDetectState state)
        {
            // The lock lets a detector Add or Remove detectors during CalculateGesture without
            // changing mList mid-foreach.
            BeginLock();
            if (mGestureData.mStartDetect)
            {
                foreach (IGestureDetect pDetector in mList)
                {
                    if (state == pDetector.DetectState)
                    {
                        pDetector.CalculateGesture(mGestureData);
                    }
                }
            }
            EndLock();
        }

        public void Add(IGestureDetect element)
        {
            if (!mLockList)
            {
                mList.Add(element);
            }
            else
            {
                mAddList.Add(element);
            }

        }

        public bool Remove(IGestureDetect element)
        {
            if (!mLockList)
            {
                return mList.Remove(element);
            }
            else
            {
                // As in GestureDetectBase, a locked Remove cancels a pending add or queues the
                // removal, and then reports true.
                if (mAddList.Count > 0)
                {
                    if (mAddList.Remove(element))
                    {
                        return true;
                    }
                }
                mDeleteList.Add(element);
            }
            return true;
        }

        private void BeginLock()
        {
            mLockList = true;
        }

        private bool Contains(IGestureDetect element)
        {
            if (!mLockList)
            {
                return mList.Contains(element);
            }
            else
            {
                bool find = mList.Contains(element);
                if (!find)
                {
                    if (mAddList.Count > 0)
                    {
                        find = mAddList.Contains(element);
                    }
                }
                return find;
            }
        }

        private void EndLock()
        {
            mLockList = false;

            if (mAddList.Count > 0)
            {
                for (int i = 0; i < mAddList.Count; i++)
                {
                    mList.Add(mAddList[i]);
                }
                mAddList.Clear();
            }

            if (mDeleteList.Count > 0)
            {
                for (int i = 0; i < mDeleteList.Count; i++)
                {
                    mList.Remove(mDeleteList[i]);
                }
                mDeleteList.Clear();
            }
        }
    }
}
