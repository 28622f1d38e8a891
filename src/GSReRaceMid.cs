/*
 * Pass-through state that switches straight back into GSRace with the current mission's scene
 * name, so the race state is entered again.
 */
using UnityEngine;

public class GSReRaceMid : GSBase{

    public const string STATE_NAME = "GSReRaceMid";

    public GSReRaceMid()
        : base(STATE_NAME)
    {

    }

    protected override void OnActivate(string statePrev)
    {
        base.OnActivate(statePrev);

        GameStateMgr.instance.ChangeToGameState(GSRace.STATE_NAME, LogicGame.instance.pCurMissionInfo.pMissionCfg.pSceneName);
    }

    protected override void OnResume()
    {
        base.OnResume();
    }

    protected override void OnDeactivate(string stateNext)
    {
        base.OnDeactivate(stateNext);
    }
}
