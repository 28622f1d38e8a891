using System;
using System.Collections;
using UnityEngine;
using UI;

/// <summary>
/// The boot object. It creates the game's systems, registers the game states, starts the race of
/// the mission given as "-mission ID" on the command line (else the player's nearest mission), and
/// each frame ticks the state manager, the page system and, while a race is set up (from
/// LogicGame.DoInit, which makes the host, to LogicGame.DoDestroy, which drops it), the race.
/// </summary>
public class MainObj : MonoBehaviour
{
    private static MainObj mInstance;
    public static MainObj instance { get { return mInstance; } }

    public const string MISSION_ARG = "-mission";

    void Awake()
    {
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        CreateSystems();
        RegisterStates();
        StartMission(GetStartMissionId());
    }

    void Update()
    {
        GameStateMgr.instance.DoUpdate(Time.deltaTime);
        UIPageSystem.instance.DoUpdate(Time.deltaTime);
        if (IsRaceRunning())
        {
            LogicGame.instance.DoUpdate(Time.deltaTime);
        }
    }

    void FixedUpdate()
    {
        if (IsRaceRunning())
        {
            LogicGame.instance.DoFixedUpdate(Time.fixedDeltaTime);
        }
    }

    /// <summary>
    /// Calls onFinish(null) after time seconds of scaled game time.
    /// </summary>
    public void InvokeCountDown(float time, Action<object> onFinish)
    {
        StartCoroutine(CountDown(time, onFinish));
    }

    /// <summary>
    /// Sets what the mission-choose screen would set for the mission, then enters the race in the
    /// mission's scene.
    /// </summary>
    public void StartMission(uint missionId)
    {
        ItemInfo missionInfo = ItemSystem.instance.GetItemInfo(missionId);
        if (missionInfo == null || missionInfo.pMissionCfg == null)
        {
            Debug.LogError("No mission with id " + missionId);
            return;
        }

        MissionCfg missionCfg = missionInfo.pMissionCfg;
        LogicGame.instance.pCurMissionInfo = missionInfo;
        LogicGame.instance.pRaceMode = missionCfg.pRealRaceMode;
        LogicGame.instance.pBattleMode = missionCfg.pIsEndless ? EBattleMode.EndlessMode : EBattleMode.MissionMode;
        LogicGame.instance.pTotalLap = missionCfg.pTotalLap;
        LogicGame.instance.mMapId = missionCfg.pMapId;
        LogicGame.instance.mCPPrefabPath = "CheckPoint/" + missionCfg.pSceneName;
        LogicEndless.instance.pSelectedMapId = missionCfg.pMapId;

        Debug.Log("[Boot] mission " + missionId + ": " + missionCfg.pRealRaceMode + " in " + missionCfg.pSceneName);
        GameStateMgr.instance.ChangeToGameState(GSRace.STATE_NAME, missionCfg.pSceneName);
    }

    private void CreateSystems()
    {
        TextSystem textSystem = TextSystem.instance;
        ItemSystem itemSystem = ItemSystem.instance;
        PlayerArchiveMgr archiveMgr = PlayerArchiveMgr.instance;
        LogicSwitch logicSwitch = LogicSwitch.instance;
        AudioSystem audioSystem = AudioSystem.instance;
        UIPageSystem pageSystem = UIPageSystem.instance;
    }

    private void RegisterStates()
    {
        GameStateMgr.instance.RegisterState(new GSRace());
        GameStateMgr.instance.RegisterState(new GSReRaceMid());
        GameStateMgr.instance.RegisterState(new GSBase("GSMissionChoose"));
        GameStateMgr.instance.RegisterState(new GSBase("GSEndlessChoose"));
        GameStateMgr.instance.RegisterState(new GSBase("GSGunChoose"));
        GameStateMgr.instance.RegisterState(new GSBase("GSCharacterChoose"));
        GameStateMgr.instance.RegisterState(new GSBase("GSSkill"));
    }

    /// <summary>
    /// The id after "-mission" on the command line, else the player's nearest mission.
    /// </summary>
    private uint GetStartMissionId()
    {
        string[] args = Environment.GetCommandLineArgs();
        for (int i = 0; i < args.Length - 1; ++i)
        {
            uint missionId;
            if (args[i] == MISSION_ARG && uint.TryParse(args[i + 1], out missionId))
            {
                return missionId;
            }
        }

        return PlayerArchiveMgr.instance.GetNearestMissionId();
    }

    private bool IsRaceRunning()
    {
        return LogicGame.isInstanceExist && LogicGame.instance.pPlayerHost != null;
    }

    private IEnumerator CountDown(float time, Action<object> onFinish)
    {
        yield return new WaitForSeconds(time);
        onFinish(null);
    }
}
