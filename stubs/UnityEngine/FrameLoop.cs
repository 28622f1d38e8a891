// Stand-in for Unity's player loop (stand-in extra, not a Unity type): FrameLoop.Tick runs one frame
// the way Unity does: scene loads, Start, FixedUpdate, Update, coroutines, LateUpdate, then
// the deferred Destroys. Lifecycle methods are found by name by reflection, private or public.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class FrameLoop
    {
        private class DestroyEntry
        {
            public Object mTarget;
            public double mDue;
        }

        private static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        private static readonly List<DestroyEntry> sDestroys = new List<DestroyEntry>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> sMethods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>Runs one frame of deltaTime seconds (unscaled).</summary>
        public static void Tick(float deltaTime)
        {
            Time.sUnscaledDeltaTime = deltaTime;
            // deltaTime is taken as given with no cap, so one long tick can run many FixedUpdate
            // steps, while Unity clamps Time.deltaTime to Time.maximumDeltaTime.
            Time.sDeltaTime = deltaTime * Time.timeScale;
            Time.sTime += Time.sDeltaTime;
            Time.sUnscaledTime += deltaTime;
            Time.sRealtime += deltaTime;
            Time.sFrameCount++;

            Application.ProcessSceneLoads();

            CallStarts();
            while (Time.fixedDeltaTime > 0f && Time.sFixedTime + Time.fixedDeltaTime <= Time.sTime + 1e-6)
            {
                Time.sFixedTime += Time.fixedDeltaTime;
                Time.sInFixedUpdate = true;
                try
                {
                    foreach (MonoBehaviour mb in sBehaviours.ToArray())
                    {
                        if (mb.mLive && mb.mStarted) CallMessage(mb, "FixedUpdate");
                    }
                }
                finally
                {
                    Time.sInFixedUpdate = false;
                }
                Physics.StepTriggers();
            }

            foreach (MonoBehaviour mb in sBehaviours.ToArray())
            {
                if (!mb.mLive) continue;
                if (!mb.mStarted)
                {
                    mb.mStarted = true;
                    CallMessage(mb, "Start");
                }
                if (mb.mLive) CallMessage(mb, "Update");
            }

            RunCoroutines();

            foreach (MonoBehaviour mb in sBehaviours.ToArray())
            {
                if (mb.mLive && mb.mStarted) CallMessage(mb, "LateUpdate");
            }

            RunDestroys();
        }

        /// <summary>Destroys every object at once and resets Time, scene and pending work (for tests).</summary>
        public static void Reset()
        {
            for (int pass = 0; pass < 10 && GameObject.sSceneObjects.Count > 0; pass++)
            {
                foreach (GameObject go in GameObject.sSceneObjects.ToArray())
                {
                    if (!go.mDestroyed && go.transform.parent == null) go.DestroyNow();
                }
                GameObject.sSceneObjects.RemoveAll(go => go.mDestroyed);
                if (pass == 9) GameObject.sSceneObjects.Clear();
            }
            sBehaviours.Clear();
            sCoroutines.Clear();
            sDestroys.Clear();
            Time.ResetAll();
            Application.ResetAll();
            Resources.ClearCache();
            UnityEngine.EventSystems.EventSystem.sCurrent = null;
        }

        internal static void Register(MonoBehaviour mb)
        {
            sBehaviours.Add(mb);
        }

        internal static void Unregister(MonoBehaviour mb)
        {
            sBehaviours.Remove(mb);
        }

        private static void CallStarts()
        {
            foreach (MonoBehaviour mb in sBehaviours.ToArray())
            {
                if (mb.mLive && !mb.mStarted)
                {
                    mb.mStarted = true;
                    CallMessage(mb, "Start");
                }
            }
        }

        // ---- messages ----

        private static MethodInfo FindMessage(Type type, string name, Type[] args)
        {
            Dictionary<string, MethodInfo> table;
            if (!sMethods.TryGetValue(type, out table))
            {
                table = new Dictionary<string, MethodInfo>();
                sMethods[type] = table;
            }
            MethodInfo method;
            string key = args.Length == 0 ? name : name + "(" + args[0].Name + ")";
            if (table.TryGetValue(key, out method)) return method;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                if (method != null) break;
            }
            table[key] = method;
            return method;
        }

        // A message with no argument, or with the other collider of a trigger message.
        internal static void CallMessage(MonoBehaviour mb, string name, Collider other = null)
        {
            MethodInfo method = FindMessage(mb.GetType(), name, other == null ? Type.EmptyTypes : new Type[] { typeof(Collider) });
            if (method == null) return;
            try
            {
                object result = method.Invoke(mb, other == null ? null : new object[] { other });
                IEnumerator routine = result as IEnumerator;
                if (routine != null && !mb.mDestroyed) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine();
            c.mOwner = owner;
            c.mRoutine = routine;
            c.mStack.Push(routine);
            sCoroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            c.mDone = true;
            sCoroutines.Remove(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (c.mOwner == owner && (routine == null || c.mRoutine == routine)) StopCoroutine(c);
            }
        }

        private static void Step(Coroutine c)
        {
            c.mLastFrame = Time.sFrameCount;
            c.mWait = null;
            while (!c.mDone)
            {
                if (c.mStack.Count == 0)
                {
                    StopCoroutine(c);
                    return;
                }
                IEnumerator top = c.mStack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    StopCoroutine(c);
                    return;
                }
                if (c.mDone) return;
                if (!more)
                {
                    c.mStack.Pop();
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    c.mStack.Push(nested);
                    continue;
                }
                c.mWait = current;
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null) c.mWaitUntil = Time.sTime + wait.mSeconds;
                return;
            }
        }

        private static bool IsReady(Coroutine c)
        {
            if (c.mLastFrame == Time.sFrameCount) return false;
            object wait = c.mWait;
            if (wait == null) return true;
            if (wait is WaitForSeconds) return Time.sTime + 1e-6 >= c.mWaitUntil;
            AsyncOperation op = wait as AsyncOperation;
            if (op != null) return op.isDone;
            Coroutine other = wait as Coroutine;
            if (other != null) return other.mDone;
            // Any other yielded value, such as WaitForEndOfFrame or WaitForFixedUpdate, resumes
            // after the next frame's Update here, while Unity resumes those at the end of the
            // frame and after FixedUpdate.
            return true;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (c.mDone) continue;
                if (c.mOwner.mDestroyed || !c.mOwner.gameObject.activeInHierarchy) continue;
                if (IsReady(c)) Step(c);
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object target, float delay)
        {
            DestroyEntry e = new DestroyEntry();
            e.mTarget = target;
            e.mDue = Time.sTime + delay;
            sDestroys.Add(e);
        }

        private static void RunDestroys()
        {
            while (true)
            {
                List<DestroyEntry> due = sDestroys.FindAll(e => e.mDue <= Time.sTime + 1e-6);
                if (due.Count == 0) return;
                foreach (DestroyEntry e in due)
                {
                    sDestroys.Remove(e);
                    Object.DestroyImmediate(e.mTarget);
                }
            }
        }
    }
}
