using UnityEngine;

/// <summary>
/// A game state, switched to by name through GameStateMgr. OnActivate runs when the state becomes
/// current (after its scene has loaded), OnDeactivate when another state replaces it, and OnResume
/// when the current state is switched to again without a scene, so it goes on instead of starting
/// over. The public Activate/Resume/Deactivate are GameStateMgr's entry points.
/// </summary>
public class GSBase
{
    private string mStateName;
    public string pStateName { get { return mStateName; } }

    public GSBase(string stateName)
    {
        mStateName = stateName;
    }

    public void Activate(string statePrev)
    {
        OnActivate(statePrev);
    }

    public void Resume()
    {
        OnResume();
    }

    public void Deactivate(string stateNext)
    {
        OnDeactivate(stateNext);
    }

    protected virtual void OnActivate(string statePrev)
    {
        Debug.Log("[GameState] activate " + mStateName + " (from " + statePrev + ")");
    }

    protected virtual void OnResume()
    {
        Debug.Log("[GameState] resume " + mStateName);
    }

    protected virtual void OnDeactivate(string stateNext)
    {
        Debug.Log("[GameState] deactivate " + mStateName + " (to " + stateNext + ")");
    }
}
