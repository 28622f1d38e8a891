// Stand-in for Unity's UnityEngine.MonoBehaviour: lifecycle state (Awake, OnEnable, Start, OnDisable,
// OnDestroy as Unity calls them) and coroutines; the calls are made by FrameLoop.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool mAwoken;
        [NonSerialized]
        internal bool mLive;
        [NonSerialized]
        internal bool mStarted;

        internal override void SyncState()
        {
            if (mDestroyed || mGameObject == null || !mGameObject.mInScene) return;
            bool active = mGameObject.activeInHierarchy;
            if (active && !mAwoken)
            {
                mAwoken = true;
                FrameLoop.CallMessage(this, "Awake");
                if (mDestroyed) return;
                active = mGameObject.activeInHierarchy;
            }
            bool want = active && enabled;
            if (want && !mLive)
            {
                mLive = true;
                FrameLoop.CallMessage(this, "OnEnable");
            }
            else if (!want && mLive)
            {
                mLive = false;
                FrameLoop.CallMessage(this, "OnDisable");
            }
            if (!mGameObject.activeInHierarchy) FrameLoop.StopCoroutines(this, null);
        }

        internal override void OnRemoved()
        {
            if (mLive)
            {
                mLive = false;
                FrameLoop.CallMessage(this, "OnDisable");
            }
            if (mAwoken) FrameLoop.CallMessage(this, "OnDestroy");
            FrameLoop.StopCoroutines(this, null);
            FrameLoop.Unregister(this);
        }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (mGameObject == null || !mGameObject.activeInHierarchy || mDestroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return FrameLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) FrameLoop.StopCoroutine(routine);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal readonly System.Collections.Generic.Stack<IEnumerator> mStack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object mWait;
        internal double mWaitUntil;
        internal int mLastFrame;
        internal bool mDone;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }
}
