using System;
using UnityEngine;

/// <summary>
/// Loads a scene through the blank scene: the blank scene is loaded first and a blankObj is created
/// in it, which starts loading m_DstScene with activation held back. DoUpdate (ticked by
/// GameStateMgr) releases the activation once the load is ready and calls back once the scene is in.
/// </summary>
public class SceneMgr
{
    private static SceneMgr mInstance;
    public static SceneMgr instance { get { if (mInstance == null) mInstance = new SceneMgr(); return mInstance; } }

    public const string BLANK_SCENE = "blank";

    public AsyncOperation m_AsyncOp;
    public string m_DstScene;

    private AsyncOperation mBlankAsyncOp;
    private Action mOnLoaded;
    private bool mIsLoading;

    public void LoadScene(string sceneName, Action onLoaded)
    {
        Debug.Log("[Scene] load " + sceneName + " through " + BLANK_SCENE);
        m_DstScene = sceneName;
        m_AsyncOp = null;
        mOnLoaded = onLoaded;
        mIsLoading = true;
        mBlankAsyncOp = Application.LoadLevelAsync(BLANK_SCENE);
    }

    public void DoUpdate()
    {
        if (!mIsLoading)
        {
            return;
        }

        if (mBlankAsyncOp != null)
        {
            if (mBlankAsyncOp.isDone)
            {
                mBlankAsyncOp = null;
                GameObject blank = new GameObject("blankObj");
                blank.AddComponent<blankObj>();
            }
            return;
        }

        // blankObj sets m_AsyncOp when it starts.
        if (m_AsyncOp == null)
        {
            return;
        }

        if (!m_AsyncOp.allowSceneActivation)
        {
            if (m_AsyncOp.progress >= 0.9f)
            {
                m_AsyncOp.allowSceneActivation = true;
            }
            return;
        }

        if (m_AsyncOp.isDone)
        {
            m_AsyncOp = null;
            mIsLoading = false;
            Debug.Log("[Scene] loaded " + m_DstScene);
            Action onLoaded = mOnLoaded;
            mOnLoaded = null;
            if (onLoaded != null)
            {
                onLoaded();
            }
        }
    }
}
