using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the game states by name and switches between them. A switch deactivates the current state
/// first; with a scene name the new state is activated once SceneMgr has loaded that scene through
/// the blank scene, without one it is activated at once. Switching to the current state without a
/// scene resumes it.
/// </summary>
public class GameStateMgr
{
    private static GameStateMgr mInstance;
    public static GameStateMgr instance { get { if (mInstance == null) mInstance = new GameStateMgr(); return mInstance; } }

    private Dictionary<string, GSBase> mStates = new Dictionary<string, GSBase>();

    private GSBase mCurState;
    /// <summary>
    /// The state switched to last. While its scene loads it is already current but not yet
    /// activated.
    /// </summary>
    public GSBase pCurState { get { return mCurState; } }

    public void RegisterState(GSBase state)
    {
        mStates[state.pStateName] = state;
    }

    public void ChangeToGameState(string stateName, string sceneName = null)
    {
        GSBase nextState;
        if (!mStates.TryGetValue(stateName, out nextState))
        {
            Debug.LogError("Game state not registered: " + stateName);
            return;
        }

        if (nextState == mCurState && string.IsNullOrEmpty(sceneName))
        {
            mCurState.Resume();
            return;
        }

        GSBase prevState = mCurState;
        string prevName = string.Empty;
        if (prevState != null)
        {
            prevName = prevState.pStateName;
            prevState.Deactivate(stateName);
        }

        mCurState = nextState;
        if (string.IsNullOrEmpty(sceneName))
        {
            nextState.Activate(prevName);
        }
        else
        {
            SceneMgr.instance.LoadScene(sceneName, delegate()
            {
                nextState.Activate(prevName);
            });
        }
    }

    /// <summary>
    /// Ticks the scene load that a switch started.
    /// </summary>
    public void DoUpdate(float deltaTime)
    {
        SceneMgr.instance.DoUpdate();
    }
}
