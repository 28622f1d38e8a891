// Stand-in for Unity's UnityEngine.Application and AsyncOperation: the old scene API. A scene load
// destroys every root object not kept by DontDestroyOnLoad (the loaded scene's content is not written).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string mSceneName;
        private bool mIsDone;
        private float mProgress;

        public bool allowSceneActivation { get; set; } = true;

        public bool isDone
        {
            get { return mIsDone; }
        }

        public float progress
        {
            get { return mProgress; }
        }

        internal void SetProgress(float progress, bool done)
        {
            mProgress = progress;
            mIsDone = done;
        }
    }

    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static readonly List<AsyncOperation> sPending = new List<AsyncOperation>();
        private static string sLoadedLevelName = "";

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }

        public static string loadedLevelName
        {
            get { return sLoadedLevelName; }
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            op.mSceneName = name;
            sPending.Add(op);
            return op;
        }

        // Called by FrameLoop at the start of each frame.
        internal static void ProcessSceneLoads()
        {
            foreach (AsyncOperation op in sPending.ToArray())
            {
                if (!op.allowSceneActivation)
                {
                    op.SetProgress(0.9f, false);
                    continue;
                }
                // Each load with activation allowed finishes within one frame, at progress 1,
                // while Unity loads over several frames.
                sPending.Remove(op);
                LoadScene(op.mSceneName);
                op.SetProgress(1f, true);
            }
        }

        private static void LoadScene(string name)
        {
            foreach (GameObject go in GameObject.sSceneObjects.ToArray())
            {
                if (go.mDestroyed || go.transform.parent != null || go.mDontDestroyOnLoad) continue;
                go.DestroyNow();
            }
            sLoadedLevelName = name;
        }

        internal static void ResetAll()
        {
            sPending.Clear();
            sLoadedLevelName = "";
        }
    }
}
