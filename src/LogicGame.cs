/*
 * Runs one race session as a process-wide singleton. It builds the track, the player's vehicle and
 * the AI racers, runs the countdown, and then each frame ticks every racer, the ranking, the
 * race-mode rules and the combo timer; when the race ends it settles the rewards. DoInit prepares
 * a session from state set on this object beforehand (mission info, race mode, map id, lap count
 * and checkpoint prefab path). DoUpdate and DoFixedUpdate drive the session, and DoDestroy tears
 * it down so the next DoInit starts from an empty roster. Start-up passes through timed blocking
 * callbacks: the race-mode tip, the 3-2-1 countdown, then OnBlockOPFinishToStart, which sets
 * mStartRace. A race ends through FinishGame for missions or FinishEndless for endless runs; both
 * are guarded by mRaceOver, scale the collected currencies and schedule the finish page, while
 * mPlayersList is the shared roster that ranking, elimination, vehicle swaps and cleanup all read
 * and rewrite.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UI;
using UGUI;
using CGUnity;

using CGUnity.SE;

/// <summary>
/// Implements ISysMsgDlg so that button presses in the revive dialog come back through OnSysMsgDlg.
/// </summary>
public class LogicGame : ISysMsgDlg {
	/// <summary>
	/// volatile together with the lock in the instance getter gives double-checked creation: the
	/// unlocked null check skips the lock once the object exists, and the second check inside the
	/// lock stops two threads from both constructing one.
	/// </summary>
	private static volatile LogicGame mInstance = null;
	private static readonly System.Object mSyncRoot = new System.Object();
	public static LogicGame instance { get {
		if(mInstance == null) {
			lock(mSyncRoot) {
				if(mInstance == null) {
					mInstance = new LogicGame();
				}
			}
		}
		return mInstance;
	}}
    /// <summary>
    /// Lets callers test for the singleton without creating it, because reading instance would
    /// construct one.
    /// </summary>
    public static bool isInstanceExist { get { return mInstance != null; } }
    /// <summary>
    /// Static, so it outlives sessions; DoInit does not read it and passes the archive's
    /// pCtrlModeVal to the HUD instead.
    /// </summary>
    public static int mCtrMode = 0;

    class MsgID
    {
        /// <summary>
        /// OnSysMsgDlg handles buttons only for messages carrying this id; a message with any other
        /// id skips all handling and returns true.
        /// </summary>
        public const int RequestReLive = 1;

    }

    /// <summary>
    /// Seconds that may pass without a new combo action before TickCombo ends the combo.
    /// </summary>
    private const float COMBO_TIME = 3f;
   


    EBattleMode mBattleMode;
    public EBattleMode pBattleMode { get { return mBattleMode; } set { mBattleMode = value; } }
    ERaceMode mRaceMode;
    public ERaceMode pRaceMode { get { return mRaceMode; } set { mRaceMode = value; } }
    string mBgMusic;
    public string pBgMusic { get { return mBgMusic; } set { mBgMusic = value; } }
	/// <summary>
	/// Filled by ReadCheckPointList in track order, which is reversed for backward scenes; the list
	/// index equals each CheckPoint's mId.
	/// </summary>
	public List<CheckPoint> mCheckPointList = new List<CheckPoint>();
    /// <summary>
    /// Roster of every NPC in the race: the host vehicle, the AI racers and the cars made by
    /// CreatePingminChe. Ranking, elimination, vehicle swaps and DoDestroy all rewrite it. DoInit
    /// appends to it without clearing it, so DoDestroy must run between two sessions.
    /// </summary>
    public List<NPC> mPlayersList = new List<NPC>();


	/// <summary>
	/// Resources path of the prefab whose children are the checkpoints; ReadCheckPointList loads
	/// it, so it must be set before DoInit.
	/// </summary>
	public string mCPPrefabPath = string.Empty;
    /// <summary>
    /// Message shown as a float tip when a race ends; whichever path ends the race sets it, and
    /// DoInit clears it.
    /// </summary>
    public string mFinishGameTips = string.Empty;



    GOInfo mClouds;
	public bool pIfProbationGun { get { return mIfProbationGun; } set { mIfProbationGun = value; } }
    private bool mIfProbationGun;
    /// <summary>
    /// Gun id written into the archive as the current gun when RestartGame runs after
    /// RequestGunProbation; FinishGame later puts mTrueGunId back.
    /// </summary>
    public uint pProbationGunId { get { return mProbationGunId; } set { mProbationGunId = value; } }
    private uint mProbationGunId = 30007;


	/// <summary>
	/// Set by RequestGunProbation so that the next RestartGame swaps in the probation gun; DoInit
	/// clears it.
	/// </summary>
	private bool mIfRequestGunProbation;
	/// <summary>
	/// The archive's own gun id, saved before the probation swap and restored in FinishGame.
	/// </summary>
	private uint mTrueGunId;
	public uint pTrueGunId { get { return mTrueGunId; } set { mTrueGunId = value; } }
	/// <summary>
	/// FinishGame sets this when a probation run ends. While it is set, the probation and
	/// fail-helper offers are skipped unless the Invincible gift has been bought.
	/// </summary>
	public bool mIfRequestInvincible;



 #region // 战斗数据

    public float pBaseSpeed { get { return mBaseSpeed; } set { mBaseSpeed = value; } }
    private float mBaseSpeed;
    public float pBaseNo2 { get { return mBaseNo2; } set { mBaseNo2 = value; } }
    private float mBaseNo2;
    public float pBaseAcc { get { return mBaseAcc; } set { mBaseAcc = value; } }
    private float mBaseAcc;
    public float pBaseDrift { get { return mBaseDrift; } set { mBaseDrift = value; } }
    private float mBaseDrift;
    public float pCharacterCriticalChange { get { return mCharacterCriticalChange; } set { mCharacterCriticalChange = value; } }
    private float mCharacterCriticalChange;
    public float pCharacterCriticalMul { get { return mCharacterCriticalMul; } set { mCharacterCriticalMul = value; } }
    private float mCharacterCriticalMul;
    public float pCharacterMissMul { get { return mCharacterMissMul; } set { mCharacterMissMul = value; } }
    private float mCharacterMissMul;
    /// <summary>
    /// Coin reward multiplier. DoInit resets it to 1 and then takes the character's third skill
    /// value when that skill is the coin-add one; both finish paths scale the coin totals by it.
    /// </summary>
    public float pCharacterCoinMul { get { return mCharacterCoinMul; } set { mCharacterCoinMul = value; } }
    private float mCharacterCoinMul;

    public float pTechnoHpMul { get { return mTechnoHpMul; } set { mTechnoHpMul = value; } }
    private float mTechnoHpMul;
    public float pTechnoDamageMul { get { return mTechnoDamageMul; } set { mTechnoDamageMul = value; } }
    private float mTechnoDamageMul;
    public float pTechnoDropMul { get { return mTechnoDropMul; } set { mTechnoDropMul = value; } }
    private float mTechnoDropMul;

    public float pCharacterHurtParam { get { return mCharacterHurtParam; } set { mCharacterHurtParam = value; } }
    private float mCharacterHurtParam;
    public float pTechno_Speed { get { return mTechno_Speed; } set { mTechno_Speed = value; } }
    private float mTechno_Speed;
    public float pTechno_No2 { get { return mTechno_No2; } set { mTechno_No2 = value; } }
    private float mTechno_No2;
    public float pTechno_Acc { get { return mTechno_Acc; } set { mTechno_Acc = value; } }

    private float mTechno_Acc;
     public float pTechno_Drift { get { return mTechno_Drift; } set { mTechno_Drift = value; } }
    private float mTechno_Drift;
    public float pTechno_CarSpeed { get { return mTechno_CarSpeed; } set { mTechno_CarSpeed = value; } }
    private float mTechno_CarSpeed;
    public float pTechno_BoatSpeed { get { return mTechno_BoatSpeed; } set { mTechno_BoatSpeed = value; } }
    private float mTechno_BoatSpeed;
    public float pTechno_CraftSpeed { get { return mTechno_CraftSpeed; } set { mTechno_CraftSpeed = value; } }
    private float mTechno_CraftSpeed;


    public float pEnemyHpMul { get { return mEnemyHpMul; } set { mEnemyHpMul = value; } }
    private float mEnemyHpMul;

    public bool pIfFirstPass { get { return mIfFirstPass; } set { mIfFirstPass = value; } }
    private bool mIfFirstPass;


    /// <summary>
    /// True while a revive offer is open. ShowReLive does nothing while it is set, and OnSysMsgDlg
    /// clears it once the revive dialog is handled.
    /// </summary>
    public bool pIsReLiveUI { get { return m_IsReLiveUI; } set { m_IsReLiveUI = value; } }
    private bool m_IsReLiveUI;

    /// <summary>
    /// Revives bought in this race. It sets the revive price in ShowReLive and the purchase in
    /// RequestReLive, and DoInit resets it to 0.
    /// </summary>
    public uint pReLiveCnt { get { return m_ReLiveCnt; } set { m_ReLiveCnt = value; } }
    private uint m_ReLiveCnt;

    /// <summary>
    /// Config of the mission being played. DoInit, InitAI, ReadCheckPointList, InitOtherSceneObjs
    /// and both finish paths dereference it, so it must be set before DoInit.
    /// </summary>
    public ItemInfo pCurMissionInfo { get { return mCurMissionInfo; } set { mCurMissionInfo = value; } }
    private ItemInfo mCurMissionInfo;

    #endregion 战斗数据



    public bool pStopUpdate { get { return mStopUpdate; } set { mStopUpdate = value; } }
	private bool mStopUpdate;

    /// <summary>
    /// Start-animation state: BeginStartAnimation moves it from 0 to 1, and IfPlayStartAnimaState
    /// reports true while it is below 3.
    /// </summary>
    public int pUpdateState { get { return mUpdateState; } set { mUpdateState = value; } }
    private int mUpdateState;
    public float mUpdateStateTimeElapse;
    private bool haveShowFirstGameTeach;

    public bool IfPlayStartAnimaState()
    {
        return mUpdateState < 3;
    }


    private float mFlightSpeedUpClouds;
    private float mRotateSpeed;

    public float pRotateSpeed { get { return mRotateSpeed; } set { mRotateSpeed = value; } }

    public float pEndlessTimeElapse { get { return mEndlessTimeElapse; } set { mEndlessTimeElapse = value; } }
    private float mEndlessTimeElapse;

	public float pGameTimeElapse { get { return mGameTimeElapse; } set { mGameTimeElapse = value; } }
	private float mGameTimeElapse;

    public float pAllEnemyCnt { get { return mAllEnemyCnt; } set { mAllEnemyCnt = value; } }
    private float mAllEnemyCnt;

    public float pKilledEnemyCnt { get { return mKilledEnemyCnt; } set { mKilledEnemyCnt = value; } }
    private float mKilledEnemyCnt;

    /// <summary>
    /// Fraction of enemies killed, or 1 when no enemy count was set. Both counters are floats, so
    /// no integer division happens: 3 killed out of 12 gives 0.25.
    /// </summary>
    public float pKilledEnemyCntRatio { get { return mAllEnemyCnt > 0 ? mKilledEnemyCnt / mAllEnemyCnt : 1; } }


    


    /// <summary>
    /// Race score. AddScore and FengMi pickups raise it, VIP levels scale it, and the account is
    /// credited with it through UpdateMonsterSoul.
    /// </summary>
    public uint pScore { get { return mScore; } set { mScore = value; } }
    private uint mScore;

	/// <summary>
	/// Stars for the finished race: 3, 2, 1 or 0 by rank on a mission win, 0 on a loss, and always
	/// 3 for an endless run.
	/// </summary>
	public byte mStarCnt;

    /// <summary>
    /// The mBase* counts are the fixed award added on top of what was picked up during the race;
    /// when the account is credited, each of the crystal and fragment updates adds both parts, and
    /// so does the coin update.
    /// </summary>
    public uint mBaseCoinCnt;
    public uint mBaseCrystalCnt;
    public uint mBaseFragmentCnt;

    /// <summary>
    /// Set to 1 when this race earned three stars; it is reported to the daily 3-star task.
    /// </summary>
    public uint mGet3StarCnt;

    public uint mCurMissionWaveChestCnt;

    private bool mIfNewScore;
    public bool pIfNewScore { get { return mIfNewScore; } set { mIfNewScore = value; } }


    /// <summary>
    /// Rebuilt from scratch on each GetCarBaseParam call.
    /// </summary>
    public CarBaseParam mCarBaseParam;

    private uint mCoin;
    public uint pCoin { get { return mCoin; } set { mCoin = value; } }

    private uint mChest;

    public uint pChest { get { return mChest; } set { mChest = value; } }


    private uint mCrystal;
    public uint pCrystal { get { return mCrystal; } set { mCrystal = value; } }

    private uint mFragment;
    public uint pFragment { get { return mFragment; } set { mFragment = value; } }

    private float mShowFinishPageDelayTime;


    /// <summary>
    /// Each scored call also counts one kill, which feeds the kill ratio and the kill task and
    /// achievement.
    /// </summary>
    public void AddScore(uint add)
    {
        mKilledEnemyCnt++;
        mScore += add;
    }

    /// <summary>
    /// Adds to the race total that the finish paths later scale and credit.
    /// </summary>
    public void AddCoin(uint add, Vector3 bornPos)
    {
        mCoin += add;
    }

    public void AddChest(uint add, Vector3 bornPos)
    {
        mChest += add;
    }

    public void AddCrystal(uint add, Vector3 bornPos)
    {
        mCrystal += add;
    }

    public void AddFragment(uint add, Vector3 bornPos)
    {
        mFragment += add;
    }


    /// <summary>
    /// Request for an ad after the race. FinishGame consumes it and clears it, for missions from id
    /// 3 on, when no rating dialog is shown.
    /// </summary>
    public bool ifPlayGoogleAdOnFinish;


    public void StartGame(EBattleMode battleMode)
    {
   
        
    }



    

    /// <summary>
    /// Restarts the current race by tearing the session down and switching to the GSReRaceMid
    /// state. If a gun probation was requested, the archive's real gun id is saved first and the
    /// current gun is replaced by the probation gun, so the rebuilt race uses it.
    /// </summary>
    public void RestartGame()
    {
		if (mIfRequestGunProbation)
		{
			mTrueGunId = PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId;
			pIfProbationGun = true;
			PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId = pProbationGunId;
		}

		// mUIPage must still exist here; the HUD is hidden before DoDestroy drops the racers, and
		// DoDestroy leaves the page itself alone.
		mUIPage.Hide();
        DoDestroy();
      
      


        GameStateMgr.instance.ChangeToGameState("GSReRaceMid");
    }


    /// <summary>
    /// Marks and saves that the first probation has been used, which stops the finish page from
    /// offering the probation page again. It then hides the finish page if it is open and restarts
    /// the race.
    /// </summary>
    public void RequestGunProbation()
    {
        PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsFirstGunProbation = true;
        PlayerArchiveMgr.instance.SaveIsFirstGunProbation(true);


		mIfRequestGunProbation = true;
		UIPageCore finishPage = UIPageSystem.instance.GetUIPage<UIPFinishMission>();
		if (finishPage != null)
		{
			finishPage.Hide();
		}
        RestartGame();
    }

	/// <summary>
	/// Opens a revive offer, priced at (1 + revives so far) × 10 diamonds. The first two offers go
	/// through the revive gift page. From the third death on, the cost reaches 30 or more, no offer
	/// is made and the race ends through FinishGame(false) or FinishEndless. m_IsReLiveUI blocks a
	/// second offer while one is open.
	/// </summary>
	public void ShowReLive() {
        if (!m_IsReLiveUI)
        {
            EPayType payType = EPayType.Diamond;
            // m_ReLiveCnt 0 gives 10, 1 gives 20 and 2 gives 30, which falls into the ending
            // branch.
            uint reLiveCost = (1 +m_ReLiveCnt) * 10;
            string costIcon = PayUI.GetPayIconPath(payType);
            string btnMsg = TextSystem.instance.pGameText.GetData("ReLive.Buy.Buy");
            string titleMsg = TextSystem.instance.pGameText.GetData("ReLive.Buy");
            string descMsg = TextSystem.instance.pGameText.GetData("ReLive.Buy.Desc");

            if (reLiveCost<=10)
            {
                LogicGiftSystem.instance.ShowGiftPage(EGiftID.Revive, EGiftID.None);
                m_IsReLiveUI = true;
            }
            else if (reLiveCost <= 20)
            {
                m_IsReLiveUI = true;
                LogicGiftSystem.instance.ShowGiftPage(EGiftID.Revive, EGiftID.None);
            }
            else
            {
                // Cleared so that the flag does not stay set after the race has been ended here.
                m_IsReLiveUI = false;
                if (!pCurMissionInfo.pMissionCfg.pIsEndless)
                {
                    FinishGame(false);
                }
                else
                {
                    FinishEndless();
                }
            }


        }
	}
    /// <summary>
    /// Handles the revive dialog's buttons. Buttons 4 and 8 try to buy a revive, 9 opens the revive
    /// gift page, and 5 declines and ends the race. A failed purchase and button 9 return false
    /// before m_IsReLiveUI is cleared. Every other case for this message id clears the flag and
    /// returns true, and messages with other ids also return true.
    /// </summary>
    bool ISysMsgDlg.OnSysMsgDlg(UIPageCore page, int msgID, int btnID, object userData)
    {
        if (msgID == MsgID.RequestReLive)
        {
            if (btnID == 4)
            {
                if (RequestReLive() != EPayResultCode.PC_SUCCESS)
                {
                    return false;
                }
            }
            else if (btnID == 8)
            {
                if (RequestReLive() != EPayResultCode.PC_SUCCESS)
                {
                   
                    return false;
                }
            }
            else if (btnID == 9)
            {
                LogicGiftSystem.instance.ShowGiftPage(EGiftID.Revive, EGiftID.None);
                return false;
            }
            else if (btnID == 5)
            {
                m_IsReLiveUI = false;
                if (!pCurMissionInfo.pMissionCfg.pIsEndless)
                {
                    FinishGame(false);
                }
                else
                {
                    FinishEndless();
                }
                // Restores the normal time scale after the race-end calls.
                PauseGame(false);
                
            }
            m_IsReLiveUI = false;
        }

        return true;
    }

    public void UpdateBaseDamage(ItemArchiveInfo craftData, ItemInfo craftInfo)
    {
    }



	public bool mIfShowGunProbation;
    public bool mIfShowRandomCard;




	
	/// <summary>
	/// Reports this race's results to the daily tasks: coins picked up, one win, the 3-star count
	/// and the kill count. The date snapshot and the task dictionary are refreshed before the
	/// checks. savePlayerPrefs is passed to every check, and both callers pass false.
	/// </summary>
	private void GameCheckDailyTask(bool savePlayerPrefs = true)
	{
        PlayerArchiveMgr.instance.pPlayerArchiveInfo.pTiDateSnap = DateTime.Now;

       
      
		PlayerArchiveMgr.instance.InitTaskArchiveDict();
		LogicTask.instance.CheckAndFinishTask(EDailyTaskType.PickUpCoin, mCoin, savePlayerPrefs);
		LogicTask.instance.CheckAndFinishTask(EDailyTaskType.WinCount, 1, savePlayerPrefs);
		LogicTask.instance.CheckAndFinishTask(EDailyTaskType.Get3StarCount, mGet3StarCnt, savePlayerPrefs);
		// mKilledEnemyCnt is a float and is truncated to uint here.
		LogicTask.instance.CheckAndFinishTask(EDailyTaskType.KillCount, (uint)mKilledEnemyCnt, savePlayerPrefs);
	}

	/// <summary>
	/// Sends the same coin, win and kill report to the achievements, without the 3-star count.
	/// </summary>
	private void GameCheckAchievementTask(bool savePlayerPrefs = true)
	{
		LogicAchievement.instance.CheckAndFinishAchievement(EAchievementType.PickUpCoin, mCoin, savePlayerPrefs);
		LogicAchievement.instance.CheckAndFinishAchievement(EAchievementType.WinCnt, 1, savePlayerPrefs);
		LogicAchievement.instance.CheckAndFinishAchievement(EAchievementType.KillCnt, (uint)mKilledEnemyCnt, savePlayerPrefs); //暂用敌人击杀数替代
	}
	
	/// <summary>
	/// Completes a paid revive. It counts the revive (raising the next price), unpauses, restarts
	/// every roster engine, shows the revive tip and refills the host to max HP. In this class it
	/// is called only after a successful purchase in RequestReLive.
	/// </summary>
	public bool Relive ()
	{
        m_ReLiveCnt++;
        PauseGame(false);
        StartEngineNow();
		UIPageSystem.instance.pFloatTips.Show(TextSystem.instance.pGameText.GetData("Mission.Revive.Desc"));

		pPlayerHost.pHp = pPlayerHost.pMaxHp;

        return false;
	}

    /// <summary>
    /// Starts the animation only from the initial state 0; calls in any later state are ignored.
    /// </summary>
    public void BeginStartAnimation()
    {
        if (mUpdateState == 0)
        {
            mUpdateState = 1;
        }
    }

    /// <summary>
    /// Charges diamonds for a revive priced from m_ReLiveCnt and applies the revive only on
    /// PC_SUCCESS. The result code goes back to OnSysMsgDlg, which returns false on failure.
    /// </summary>
    public EPayResultCode RequestReLive()
    {
        EPayResultCode result = LogicBuySystem.instance.BuyReLive(EPayType.Diamond, m_ReLiveCnt, null);
        if (result == EPayResultCode.PC_SUCCESS)
        {
           Relive();
        }

        return result;
    }

    float mAxisH;
    /// <summary>
    /// The setter also pushes the value to the first host entry in mPlayersList, so steering input
    /// reaches whichever vehicle is the host after a swap.
    /// </summary>
    public float pAxisH { get { return mAxisH; } set
    { 
        mAxisH = value;
        for(int i = 0; i < mPlayersList.Count; ++i)
        {
            if (mPlayersList[i].pIsHost)
            {
                mPlayersList[i].mAxisH = mAxisH;
                break;
            }
        }
    }}
    float mTimeEscape;
    /// <summary>
    /// Race time in seconds. DoUpdate advances it only while mStartRace is set; it feeds the
    /// best-time check, the play-time totals and the endless time score.
    /// </summary>
    public float pTimeEscape { get { return mTimeEscape; } set { mTimeEscape = value; } }

    /// <summary>
    /// Race HUD page created in DoInit. Many methods call it without a null check, so they rely on
    /// DoInit having run.
    /// </summary>
    public UIPRaceMenu mUIPage;

    NPC mPlayerHost;
    /// <summary>
    /// Current host vehicle. The ChangeTo* methods replace it with a new object, so a reference
    /// kept from before a swap points at a destroyed vehicle.
    /// </summary>
    public NPC pPlayerHost { get { return mPlayerHost; } }
	public int pNewPlayerGameFlag;
	/// <summary>
	/// Number of checkpoint children found in the loaded prefab.
	/// </summary>
	public int pCurMapCheckPoint;
    /// <summary>
    /// Selects the AI start layout in InitAI's five-AI modes. Only values 1 to 4 have positions;
    /// any other value leaves every AI at the world origin with no rotation.
    /// </summary>
    public int mMapId;
    /// <summary>
    /// Builds a race session, and the order of its steps matters. The HUD comes first, then ground
    /// physics, the checkpoints (needed by the host's checkpoint lookup and by InitAI's placement),
    /// the track sections and the direction flags. Counters are then reset, the host car is created
    /// with HP from its character level and added to mPlayersList, and InitAI appends the AI
    /// racers. A 4.1-second block then leads to OnBlockOPFinishToShow321GO.
    /// </summary>
    public void DoInit()
    {
        mUIPage = UIPageSystem.instance.CreateAndGetUIPage<UIPRaceMenu>();
        if (mUIPage != null)
        {
            mUIPage.AnimationShow();
        }



		SetPhyGroundAndHulan();


        ReadCheckPointList();
        InitSections();
 
        InitOtherSceneObjs();

        mStarCnt = 0;
		mCoin = 0;
        mBaseCoinCnt = 0;
		mFragment = 0;
        mBaseFragmentCnt = 0;
		mCrystal = 0;
        mBaseCrystalCnt = 0;
        mChest = 0;
        mScore = 0;

        mGet3StarCnt = 0;

        // Restarts the aim-check countdown that DoUpdate runs down every frame.
        mCheckMiaozhunFreqTi = StaticDef.CheckMiaozhunFreqTi;

        mIfShowGunProbation = false;
        mIfRequestInvincible = false;
        mIfRequestGunProbation = false;
        mIfShowRandomCard = false;
        mFinishGameTips = string.Empty;
        m_ReLiveCnt = 0;

        // Every session starts the host as a Car; the ChangeTo* methods may swap it later.
        mPlayerHost = new Car();

        // Reset to 1 before the character lookup, so a character without the coin skill earns
        // unscaled coins.
        mCharacterCoinMul = 1;
        uint curHp = 0;
        uint maxHp = 0;
        // pCharacterLevel is expected to be at least 1, since entry level − 1 of the level list is
        // read. Without character config, SetCharacter and the HP assignment are skipped. Without
        // an archive entry, HP is set to 0.
        ItemInfo characterCfgInfo = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurCharacterId);
        if (characterCfgInfo != null)
        {
            ItemArchiveInfo characterArchiveInfo = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurCharacterId);
            if (characterArchiveInfo != null)
            {
                maxHp = characterCfgInfo.pCharacterCfg.pLevelList[(int)characterArchiveInfo.pCharacterLevel - 1].pSkillOneValue;
                curHp = maxHp;
                // Only a third skill named as the coin-add skill changes mCharacterCoinMul; any
                // other character keeps the 1 set above.
                if (characterCfgInfo.pCharacterCfg.pSkillThreeName == "Character.Skill.CoinAdd")
                {
                    mCharacterCoinMul = characterCfgInfo.pCharacterCfg.pLevelList[(int)characterArchiveInfo.pCharacterLevel - 1].pSkillThreeValue;
                }

            }
            mPlayerHost.SetCharacter(characterCfgInfo.pCharacterCfg.pPrefabPath);
            mPlayerHost.pMaxHp = (int)maxHp;
            mPlayerHost.pHp = (int)curHp;
        }
        // The swap methods copy this name onto each replacement host.
        mPlayerHost.mMainGO.name = "PlayerHost";
        mPlayerHost.InitCapability();
        mPlayerHost.UpdateCurCheckPointId();
        mPlayersList.Add(mPlayerHost);

        Pet playerPet = new Pet(mPlayerHost);
		
		// AI racers are appended after the host, so the host is entry 0 until a vehicle swap
		// re-adds it at the end of the list.
		InitAI();

        CameraMgr.instance.SetFollow(mPlayerHost);
        CameraMgr.instance.DoInit();
    
        // Kept in mWindEffect so that DoDestroy can destroy it.
        mWindEffect = GameObject.Instantiate(Resources.Load("Effect/Craft/Wind/Wind")) as GameObject;

        CameraMgr.instance.SetParamByBeforeRace();


        mStartRace = false;
        mRaceOver = false;

        mTaoTaiSaiFirstShowTip = false;
		mTimeEscape = 0f;
		mPingminCheCnt = 0;

        mIsLeafEffectActive = false;
        // mTotalLap and mRaceMode must already be set for the lap display.
        mUIPage.SetLapTotalCntAndUI(mTotalLap,mRaceMode);

		CameraMgr.instance.SwitchStartAnimaCamera();

        // After 4.1 seconds, the step that shows either the tip or the countdown runs.
        UIPageSystem.instance.pBlockOP.BeginNoBlock(4.1f, OnBlockOPFinishToShow321GO);

        // Play counters are raised here at the start, so a race that is abandoned still counts as
        // played.
        if (pCurMissionInfo.pMissionCfg.pIsEndless)
        {
            LogicEndless.instance.pCurScore = 0;
            PlayerArchiveMgr.instance.pPlayerArchiveInfo.pEndlessPlayAccCnt++;
        }
        else
        {
            PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMissionPlayAccCnt++;
        }

        mUIPage.ChangeCtrMode(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCtrlModeVal);

        // CallBackAd restores sound when the interstitial is closed.
        LogicAds.instance.RequestInterstitial(CallBackAd);

    }


   

    /// <summary>
    /// Builds the base vehicle stats as Init × (1 + Inc)^(level − 1) for each stat, with the fourth
    /// level driving both drift values. When craftData and craftInfo are both given, the archive
    /// levels are used. When craftData is null but pIfProbationGun is set, craftInfo is rated at
    /// level 10 (exponent 9). Otherwise every stat stays 0. Example: Init 10, Inc 0.1 and level 3
    /// give 10 × 1.1² = 12.1.
    /// </summary>
    public void GetCarBaseParam(ItemArchiveInfo craftData, ItemInfo craftInfo)
    {

        mCarBaseParam = new CarBaseParam();


        mCarBaseParam.pBaseSpeed = 0;
        mCarBaseParam.pBaseNo2 = 0;
        mCarBaseParam.pBaseAcc = 0;
        mCarBaseParam.pBaseDrift_1 = 0;
        mCarBaseParam.pBaseDrift_2 = 0;
        if (pIfProbationGun)
        {
            mCarBaseParam.pBaseSpeed = craftInfo.pGunCfg.pR_SpeedParam_Init * (float)Math.Pow(1.0f + craftInfo.pGunCfg.pR_SpeedParam_Inc, 9);
            mCarBaseParam.pBaseNo2 = craftInfo.pGunCfg.pR_No2Param_Init * (float)Math.Pow(1.0f + craftInfo.pGunCfg.pR_No2Param_Inc, 9);
            mCarBaseParam.pBaseAcc = craftInfo.pGunCfg.pR_AccParam_Init * (float)Math.Pow(1.0f + craftInfo.pGunCfg.pR_AccParam_Inc, 9);
            mCarBaseParam.pBaseDrift_1 = craftInfo.pGunCfg.pR_DriftParam_Init * (float)Math.Pow(1.0f + craftInfo.pGunCfg.pR_DriftParam_Inc, 9);
            mCarBaseParam.pBaseDrift_2 = craftInfo.pGunCfg.pR_DriftParam_2_Init * (float)Math.Pow(1.0f + craftInfo.pGunCfg.pR_DriftParam_2_Inc, 9);
        }

        if (craftData != null && craftInfo != null)
        {
            mCarBaseParam.pBaseSpeed = craftInfo.pGunCfg.pR_SpeedParam_Init * (float)Math.Pow(1.0f + craftInfo.pGunCfg.pR_SpeedParam_Inc, craftData.pLv_GunParam_1 - 1);
            mCarBaseParam.pBaseNo2 = craftInfo.pGunCfg.pR_No2Param_Init * (float)Math.Pow(1.0f + craftInfo.pGunCfg.pR_No2Param_Inc, craftData.pLv_GunParam_2 - 1);
            mCarBaseParam.pBaseAcc = craftInfo.pGunCfg.pR_AccParam_Init * (float)Math.Pow(1.0f + craftInfo.pGunCfg.pR_AccParam_Inc, craftData.pLv_GunParam_3 - 1);
            mCarBaseParam.pBaseDrift_1 = craftInfo.pGunCfg.pR_DriftParam_Init * (float)Math.Pow(1.0f + craftInfo.pGunCfg.pR_DriftParam_Inc, craftData.pLv_GunParam_4 - 1);
            mCarBaseParam.pBaseDrift_2 = craftInfo.pGunCfg.pR_DriftParam_2_Init * (float)Math.Pow(1.0f + craftInfo.pGunCfg.pR_DriftParam_2_Inc, craftData.pLv_GunParam_4 - 1);
        }
    }



    public float mTotalDamageTest;
    public void Test_TotalDamage()
    {
    }








    /// <summary>
    /// Set in OnBlockOPFinishToStart when the countdown ends. It gates the race timer, combos,
    /// spawns from CreatePingminChe and the aim checks.
    /// </summary>
    public bool mStartRace;


    /// <summary>
    /// Set by the first FinishGame or FinishEndless call. Later finish calls return early, and
    /// DoUpdate stops refreshing the HUD ranking.
    /// </summary>
    public bool mRaceOver;

    private List<SectionBehaviour> mSectionBehaviourList = new List<SectionBehaviour>();
    /// <summary>
    /// Countdown in seconds to the next aim check in DoUpdate; the period comes from StaticDef.
    /// </summary>
    float mCheckMiaozhunFreqTi = StaticDef.CheckMiaozhunFreqTi;
    /// <summary>
    /// Adds and initialises a SectionBehaviour on every object tagged TSectionVision and keeps them
    /// for SetSectionsVisible. AddComponent runs every time, so a second call on the same scene
    /// adds a second component to each object.
    /// </summary>
    public void InitSections()
    {
        mSectionBehaviourList.Clear();
        GameObject[] sectionObjGroup = GameObject.FindGameObjectsWithTag("TSectionVision");
        foreach (GameObject obj in sectionObjGroup)
        {
            SectionBehaviour sb = obj.AddComponent<SectionBehaviour>();
            sb.DoInit();
            mSectionBehaviourList.Add(sb);
        }
    }

    /// <summary>
    /// Shows each registered section that appears in visibleList and hides all the others. Contains
    /// is a linear search, so the cost grows with the size of both lists.
    /// </summary>
    public void SetSectionsVisible(List<SectionBehaviour> visibleList)
    {
        for (int i = 0; i < mSectionBehaviourList.Count; ++i)
        {
            if (visibleList.Contains(mSectionBehaviourList[i]))
            {
                mSectionBehaviourList[i].SetAllVisible(true);
            }
            else
            {
                mSectionBehaviourList[i].SetAllVisible(false);
            }
        }
    }

    /// <summary>
    /// Shows the race-mode tip once per real race mode. The archive's pRaceModeTips records 1 once
    /// a tip has been shown; a missing key or a 0 value triggers the tip and saves the flag. While
    /// the tip is open the game is paused, and the page's hide callback continues to Show321GO.
    /// Without a tip, the countdown starts at once.
    /// </summary>
    private void OnBlockOPFinishToShow321GO(object userData)
    {
        ERaceMode raceModelog = mCurMissionInfo.pMissionCfg.pRealRaceMode;
        Dictionary<ERaceMode, uint> pRaceModeTips = PlayerArchiveMgr.instance.pPlayerArchiveInfo.pRaceModeTips;
        bool needShowTip = false;
        if (pRaceModeTips.ContainsKey(raceModelog))
        {
            if (pRaceModeTips[raceModelog] == 0)
            {
                needShowTip = true;
                pRaceModeTips[raceModelog] = 1;
                PlayerArchiveMgr.instance.SaveRaceModeTipsData(true);
            }
        }
        else
        {
            needShowTip = true;
            pRaceModeTips.Add(raceModelog, 1);
            PlayerArchiveMgr.instance.SaveRaceModeTipsData(true);
        }

        if (needShowTip)
        {
            LogicGame.instance.PauseGame(true);
            UIPMissionTip uipMissionTip = UIPageSystem.instance.CreateAndGetUIPage<UIPMissionTip>();
            // If the tip page cannot be created, the game stays paused and Show321GO is not
            // reached from here.
            if (null != uipMissionTip)
            {
                uipMissionTip.pHideFun = Show321GO;
                uipMissionTip.AnimationShow();
            }
        }
        else
        {
            Show321GO();
        }
    }


    /// <summary>
    /// Starts the 3-2-1 countdown. On the very first game it shows the teaching page instead and
    /// stays paused, and After_Talk runs the countdown for that path. The countdown unpauses,
    /// blocks for 3 seconds before OnBlockOPFinishToStart, spawns the countdown effect (destroyed
    /// after 5 seconds) and shows the race-mode text. Its signature matches the mission-tip page's
    /// pHideFun, which it is assigned to.
    /// </summary>
    public int Show321GO()
    {
        if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsFirstInGame)
        {
            instance.PauseGame(true);
            UIPFirstGameTeach uipFirstGameTeach = UIPageSystem.instance.CreateAndGetUIPage<UIPFirstGameTeach>();
            if (null != uipFirstGameTeach)
            {
                uipFirstGameTeach.AnimationShow();
            }
        }
        else
        {
            instance.PauseGame(false);
            UIPageSystem.instance.pBlockOP.BeginNoBlock(3f, OnBlockOPFinishToStart);
            GameObject sanErShiYiPrefab = GameObject.Instantiate(Resources.Load("Effect/321GO")) as GameObject;
            AudioSystem.instance.pSound.PlaySoundInChildren(sanErShiYiPrefab.transform, ESoundType.Game);
            CameraMgr.instance.SetTargetOnScreenCamera(sanErShiYiPrefab.transform, Vector3.zero);

            GameObject.Destroy(sanErShiYiPrefab, 5f);
            if (mRaceMode == ERaceMode.JingSuSaiMode)
            {
                UIPageSystem.instance.pFloatTips.Show(TextSystem.instance.pGameText.GetData("Race.JingSuSai.Text"));
            }
            else if (mRaceMode == ERaceMode.DuiKangSaiMode)
            {
                UIPageSystem.instance.pFloatTips.Show(TextSystem.instance.pGameText.GetData("Race.DuiKangSai.Text"));

             
            }
            else if (mRaceMode == ERaceMode.TaoTaiSaiMode)
            {

                UIPageSystem.instance.pFloatTips.Show(TextSystem.instance.pGameText.GetData("Race.TaoTaiSai.Text"));
               
            }
            else if (mRaceMode == ERaceMode.TiaoZhanSaiMode)
            {
                UIPageSystem.instance.pFloatTips.Show(TextSystem.instance.pGameText.GetData("Race.TiaoZhanSai.Text"));
            
            }
            else if (mRaceMode == ERaceMode.XianShiSaiMode)
            {
                // Splits the deadline into minutes and seconds for the tip and pads seconds below
                // 10 with a zero: a 125-second deadline shows 2 and "05".
                mDeadline = instance.pCurMissionInfo.pMissionCfg.pDeadline;

                float mf = Mathf.Floor(mDeadline / 60f); //分钟
                float sf = mDeadline - mf * 60f; //秒
                if (sf < 10)
                {
                    UIPageSystem.instance.pFloatTips.Show(TextSystem.instance.pGameText.GetData("Race.XianShiSai.Text", mf.ToString("F0"), "0" + sf));
                }
                else
                {
                    UIPageSystem.instance.pFloatTips.Show(TextSystem.instance.pGameText.GetData("Race.XianShiSai.Text", mf.ToString("F0"), sf.ToString("F0")));
                }
              
                // mDeadline starts counting down in UpdateRaceModeCal once mStartRace is set.
                mUIPage.RefreshLimitTimeUI(mDeadline);

            }
        }
        return 1;
    }



    /// <summary>
    /// Continues the first-game path after the teaching page. It unpauses, marks the guide
    /// finished, clears and saves the first-in-game flag, replaces the queued float tips with the
    /// JingSuSai text and runs the same countdown as Show321GO. It does nothing once the
    /// first-in-game flag is cleared.
    /// </summary>
    public void After_Talk(object param)
    {
        if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsFirstInGame)
        {
            instance.PauseGame(false);
            UIGuideSystem.instance.pGuideState = GuideState.EndGuide;
            PlayerArchiveMgr.instance.SaveCurrGuideState(true);
            PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsFirstInGame = false;
            PlayerArchiveMgr.instance.SaveIsFirstInGame(true);


            UIPageSystem.instance.pFloatTips.PopTips();
            UIPageSystem.instance.pFloatTips.Show(TextSystem.instance.pGameText.GetData("Race.JingSuSai.Text"));

            UIPageSystem.instance.pBlockOP.BeginNoBlock(3f, OnBlockOPFinishToStart);
            GameObject sanErShiYiPrefab = GameObject.Instantiate(Resources.Load("Effect/321GO")) as GameObject;
            AudioSystem.instance.pSound.PlaySoundInChildren(sanErShiYiPrefab.transform, ESoundType.Game);
            CameraMgr.instance.SetTargetOnScreenCamera(sanErShiYiPrefab.transform, Vector3.zero);

            GameObject.Destroy(sanErShiYiPrefab, 5f);
        }
    }



    /// <summary>
    /// Makes DoUpdate show the first elimination hint 5 seconds into a TaoTaiSai race. DoInit
    /// clears it, and OnBlockOPFinishToStart sets it.
    /// </summary>
    public bool mTaoTaiSaiFirstShowTip = true;
    /// <summary>
    /// Ends the countdown and starts racing. It starts every roster engine, sets mStartRace, points
    /// the camera at the host and sets up the HP tips for the host and for each AI. In TaoTaiSai
    /// the first round gets 5 seconds more than the mission deadline.
    /// </summary>
    public void OnBlockOPFinishToStart(object userData)
    {
        if (mRaceMode == ERaceMode.TaoTaiSaiMode)
        {
            mDeadline = instance.pCurMissionInfo.pMissionCfg.pDeadline + 5f;
            mTaoTaiSaiFirstShowTip = true;
            mUIPage.RefreshLimitTimeUI(mDeadline);
        }

        StartEngineNow();
        mStartRace = true;
        CameraMgr.instance.SetFollow(mPlayerHost);

        if (mUIPage != null)
        {
            mUIPage.initHpTips();
            mUIPage.pEHpTipsCnt = 0;
        }
        for (int i = 0; i < mPlayersList.Count; i++)
        {
            if (mPlayersList[i].pIsAi)
            {
                UIPRaceMenu uipRace = UIPageSystem.instance.GetUIPage<UIPRaceMenu>();
                if (null != uipRace)
                {
                    uipRace.initEnemyHpTips(mPlayersList[i].pAI_id);
                }
            }

        }

    }

    /// <summary>
    /// Creates the AI racers for the race mode. DuiKangSai gets one AI placed at the checkpoint
    /// after the host's, XianShiSai gets none, and TiaoZhanSai and every other mode get five,
    /// placed at the map's start positions with lateral offsets. Speeds scale with the mission id,
    /// except in TiaoZhanSai, where they follow the endless map. Each AI is added to mPlayersList
    /// before it is positioned.
    /// </summary>
    private void InitAI()
    {
        bool IfBackwardScene = instance.pCurMissionInfo.pMissionCfg.pIsBackwardScene;


        // Five start slots; offsetList and speedList are indexed with the same i, so all three
        // arrays must keep the same length.
        Vector3[] AIPos = new Vector3[5]; //all item is final pos
        Vector3 aiEulerAngle = Vector3.zero;
        if (mMapId == 1)
        {
            if (IfBackwardScene)
            {
                AIPos[0] = new Vector3(-97.4f, 1.1f, 447.7f);
                AIPos[1] = new Vector3(-102.6f, 1.1f, 432.8f);
                AIPos[2] = new Vector3(-124.5f, 1.1f, 446.9f);
                AIPos[3] = new Vector3(-114.6f, 1.1f, 439.4f);
                AIPos[4] = new Vector3(-131.5f, 1.1f, 436.7f);
                aiEulerAngle = new Vector3(0f, 290.4f, 0f);
            }
            else
            {
                AIPos[0] = new Vector3(-224.2f, 1.7f, 479.3f);
                AIPos[1] = new Vector3(-221.3f, 1.7f, 465f);
                AIPos[2] = new Vector3(-205.8f, 1.7f, 478.5f);
                AIPos[3] = new Vector3(-204.8f, 1.7f, 465.7f);
                AIPos[4] = new Vector3(-190.2f, 1.7f, 468.9f);
                aiEulerAngle = new Vector3(0f, 109.3f, 0f);
            }
        }
        else if (mMapId == 2)
        {
            if (IfBackwardScene)
            {
                AIPos[0] = new Vector3(-422.9f, -1.03f, -483.2f);
                AIPos[1] = new Vector3(-434f, -2.43f, -488.2f);
                AIPos[2] = new Vector3(-436.9f, -2.98f, -475.9f);
                AIPos[3] = new Vector3(-451.4f, -5.27f, -494.9f);
                AIPos[4] = new Vector3(-455.5f, -5.67f, -482.5f);
                aiEulerAngle = new Vector3(-4.3f, 93.1f, 0f);
            }
            else
            {
                AIPos[0] = new Vector3(-216f, 0.56f, -495.8f);
                AIPos[1] = new Vector3(-212.63f, 0.56f, -478.4f);
                AIPos[2] = new Vector3(-221.5f, 0.56f, -486.7f);
                AIPos[3] = new Vector3(-238.8f, 0.56f, -496.5f);
                AIPos[4] = new Vector3(-250f, 0.56f, -484.1f);
                aiEulerAngle = new Vector3(0f, 267f, 0f);
            }
        }
        else if (mMapId == 3)
        {
            if (IfBackwardScene)
            {
                AIPos[0] = new Vector3(-89.1f, -13f, 315.9f);
                AIPos[1] = new Vector3(-80.3f, -13f, 283.7f);
                AIPos[2] = new Vector3(-93.3f, -13f, 284.8f);
                AIPos[3] = new Vector3(-85.4f, -13f, 297.6f);
                AIPos[4] = new Vector3(-72.5f, -13f, 292.7f);
                aiEulerAngle = new Vector3(0f, 1.34f, 0f);
            }
            else
            {
                AIPos[0] = new Vector3(-72.5f, -9f, 411.9f);
                AIPos[1] = new Vector3(-85.4f, -9f, 416.8f);
                AIPos[2] = new Vector3(-93.3f, -9f, 404f);
                AIPos[3] = new Vector3(-80.3f, -9f, 402.9f);
                AIPos[4] = new Vector3(-90.3f, -9f, 421.1f);
                aiEulerAngle = new Vector3(0f, 179.8f, 0f);
            }
        }
        else if (mMapId == 4)
        {
            if (IfBackwardScene)
            {
                AIPos[0] = new Vector3(789.8f, -59.4f, -183.4f);
                AIPos[1] = new Vector3(806.6f, -59.4f, -188.4f);
                AIPos[2] = new Vector3(805.8f, -59.4f, -175.6f);
                AIPos[3] = new Vector3(809.6f, -59.4f, -163.8f);
                AIPos[4] = new Vector3(826.9f, -59.4f, -167.7f);
                aiEulerAngle = new Vector3(0f, 53.9f, 0f);
            }
            else
            {
                AIPos[0] = new Vector3(938.1f, -59.4f, -90f);
                AIPos[1] = new Vector3(923.46f, -59.4f, -79.52f);
                AIPos[2] = new Vector3(919.3f, -59.4f, -99.3f);
                AIPos[3] = new Vector3(905.1f, -59.4f, -92.9f);
                AIPos[4] = new Vector3(902.1f, -59.4f, -106.8f);
                aiEulerAngle = new Vector3(0f, 229.7f, 0f);
            }
        }


        
        // Lateral checkpoint offsets alternate sides of the racing line: 0, +5, −5, +9, −9.
        float[] offsetList = new float[5] { 0f, 5f, -5f, 9f, -9f };
        float[] speedList = new float[5] { 42.3f, 50.5f, 52f, 49f, 56f };

        //第i个AI的模型
        uint aiModelChoice = (uint)UnityEngine.Random.Range(0, 5);

        // Integer Random.Range excludes the upper bound, so every model choice in this method is 0
        // to 4; DuiKangSai uses the draw made just above.
        if (mRaceMode == ERaceMode.DuiKangSaiMode)
        {

            NPC aiOne = new AiCar(false, null);
            aiOne.pAI_id = 1;
            aiOne.pMaxHp = 100;
            // A real DuiKangSai mission raises HP to 200, and mission ids divisible by 10 raise it
            // to 300; any other mode that reaches here keeps 100.
            if (instance.pCurMissionInfo.pMissionCfg.pRealRaceMode == ERaceMode.DuiKangSaiMode)
            {

                 aiOne.pMaxHp = 200;
                if(instance.pCurMissionInfo.pItemId %10==0)
                {

                 aiOne.pMaxHp = 300;
                }

            }
            aiOne.pHp = aiOne.pMaxHp;
            mPlayersList.Add(aiOne);
            CheckPoint nextCP = mPlayerHost.GetNextCP(1);
            // Placed at the next checkpoint, shifted along that checkpoint's direction vector and
            // lifted by 0.005.
            aiOne.mMainGO.transform.position = nextCP.GetPoint() + nextCP.GetDirection() + Vector3.up * 0.005f;
            aiOne.mMainGO.transform.rotation = Quaternion.Euler(aiEulerAngle);

            aiOne.mAiCPOffset = 0f;

            // Walk speed grows by 0.122 per mission id: id 1 gives 12.0 and id 20 gives 14.318.
            aiOne.mWalkSpeed = mCurMissionInfo.pItemId * 0.122f + 11.878f;
            // Missions 1 to 12 use a curve centred on id 10: id 10 gives 54 and id 1 gives 54 ×
            // 0.838 ≈ 45.25. From id 13 the other curve applies: id 13 gives 54 × 1.18 = 63.72 and
            // id 20 gives 54 × 1.285 ≈ 69.39.
            if(1u <= mCurMissionInfo.pItemId && mCurMissionInfo.pItemId <= 12u)
            {
                aiOne.mMaxSpeed = 54 * (1f + ((float)mCurMissionInfo.pItemId - 10) * 0.018f);
            }
            else
            {
                aiOne.mMaxSpeed = 54 * (1f + ((float)mCurMissionInfo.pItemId - 1) * 0.015f);
            }
            

            aiOne.firstMaxSpeed = aiOne.mMaxSpeed;

            aiOne.SetCharacter(aiModelChoice);
        }
        else if (mRaceMode == ERaceMode.XianShiSaiMode)
        {
            return;
        }
        else if (mRaceMode == ERaceMode.TiaoZhanSaiMode)
        {
            // Speeds follow the endless map id, not the mission id. With five slots, i == 3 and i
            // == 4 get lower ranges: on map 1 the first three draw 60 to 70, the fourth 45 to 65
            // and the fifth 35 to 55. For map ids other than 1 to 3, mMaxSpeed and mWalkSpeed are
            // not assigned here.
            for (int i = 0; i < AIPos.Length; i++)
            {
                NPC AI = new AiCar(false, null);

                AI.pAI_id = i+1;
                
                AI.pMaxHp = 100;
                AI.pHp = AI.pMaxHp;
                // A pAI_ReLiveTi of 0 is the state that DoUpdate's knockout check waits for.
                AI.pAI_ReLiveTi = 0;
                
                mPlayersList.Add(AI);

                AI.mMainGO.transform.position = AIPos[i];
                AI.mMainGO.transform.rotation = Quaternion.Euler(aiEulerAngle);

                AI.mAiCPOffset = offsetList[i];



                
                if(LogicEndless.instance.pSelectedMapId == 1)
                {
                    AI.mMaxSpeed = 60 + UnityEngine.Random.Range(0f, 10f);
                    if (AIPos.Length >=3 &&  i == AIPos.Length - 2)
                    {
                        AI.mMaxSpeed = 55 + UnityEngine.Random.Range(-10f, 10f);
                    }
                    else if (AIPos.Length >= 3 && i == AIPos.Length - 1)
                    {
                        AI.mMaxSpeed = 45+ UnityEngine.Random.Range(-10f, 10f);
                    }
                    AI.mWalkSpeed = 12+ UnityEngine.Random.Range(0f, 2f);
                }
                else if (LogicEndless.instance.pSelectedMapId == 2)
                {
                    AI.mMaxSpeed = 75 + UnityEngine.Random.Range(0f, 10f);
                    if (AIPos.Length >= 3 && i == AIPos.Length - 2)
                    {
                        AI.mMaxSpeed = 70 + UnityEngine.Random.Range(-10f, 10f);
                    }
                    else if (AIPos.Length >= 3 && i == AIPos.Length - 1)
                    {
                        AI.mMaxSpeed = 60 + UnityEngine.Random.Range(-10f, 10f);
                    }
                    AI.mWalkSpeed = 13.5f + UnityEngine.Random.Range(-1f, 2f);
                }
                else if (LogicEndless.instance.pSelectedMapId == 3)
                {
                    AI.mMaxSpeed = 90 + UnityEngine.Random.Range(0f, 10f);
                    if (AIPos.Length >= 3 && i == AIPos.Length - 2)
                    {
                        AI.mMaxSpeed = 85 + UnityEngine.Random.Range(-10f, 10f);
                    }
                    else if (AIPos.Length >= 3 && i == AIPos.Length - 1)
                    {
                        AI.mMaxSpeed = 75 + UnityEngine.Random.Range(-10f, 10f);
                    }
                    AI.mWalkSpeed = 15f + UnityEngine.Random.Range(-1f, 2f);
                }



                // A fresh model is drawn for each AI.
                aiModelChoice = (uint)UnityEngine.Random.Range(0, 5);

                AI.firstMaxSpeed = AI.mMaxSpeed;


                AI.SetCharacter(aiModelChoice);
            }
        }
        else
        {
            // Each slot scales its own base speed from speedList. Missions 1 to 4 use the id − 10
            // curve, so mission 1 gives slot 0 a speed of 42.3 × 0.838 ≈ 35.4. From id 5 the
            // 1.5%-per-id curve applies, so id 5 gives 42.3 × 1.06 ≈ 44.8.
            for (int i = 0; i < AIPos.Length; i++)
            {
                NPC AI = new AiCar(false, null);

                AI.pAI_id = i + 1;

                AI.pMaxHp = 100;
                AI.pHp = AI.pMaxHp;
                
                AI.pAI_ReLiveTi = 0;
                mPlayersList.Add(AI);

                AI.mMainGO.transform.position = AIPos[i];
                AI.mMainGO.transform.rotation = Quaternion.Euler(aiEulerAngle);

                AI.mAiCPOffset = offsetList[i];
                
                AI.mWalkSpeed = mCurMissionInfo.pItemId * 0.122f + 11.878f;
                if (1u <= mCurMissionInfo.pItemId && mCurMissionInfo.pItemId <= 4u)
                {
                    AI.mMaxSpeed = speedList[i] * (1f + ((float)mCurMissionInfo.pItemId - 10) * 0.018f);
                }
                else
                {
                    AI.mMaxSpeed = speedList[i] * (1f + ((float)mCurMissionInfo.pItemId - 1) * 0.015f);
                }
                
       
                // A fresh model is drawn for each AI.
                aiModelChoice = ((uint)UnityEngine.Random.Range(0, 5));
                AI.firstMaxSpeed = AI.mMaxSpeed;
                AI.SetCharacter(aiModelChoice);

                
            }
        }

        
    }














    private void OnBlockOPFinishPopGunProbation(object userData)
    {
        UIPGunProbation uipGunProbation = UIPageSystem.instance.CreateAndGetUIPage<UIPGunProbation>();
        if (uipGunProbation != null)
        {
            uipGunProbation.AnimationShow();
        }
    }
   

    /// <summary>
    /// Ends a mission race; mRaceOver makes every call after the first return at once. It shows the
    /// win or lose tip, restores a probation gun and adds the play time. On a win it works out
    /// stars from rank, the base award, the new-best flag and the VIP, character and gift
    /// multipliers; a loss zeroes every reward. A better star count is saved and unlocks later
    /// missions. It then stops the race effects, switches the camera, and schedules the task check
    /// (on a win), the finish page and a rating dialog or an ad.
    /// </summary>
    public void FinishGame(bool win)
    {
        if (mRaceOver)
        {
            return;
        }
        UIPFinishTip uiPageFinish = UIPageSystem.instance.CreateAndGetUIPage<UIPFinishTip>();
        // Uses Unity's object truth test, which is false for a null page and for a destroyed one.
        if (uiPageFinish)
        {
            uiPageFinish.Show();
            uiPageFinish.ShowWinOrLose(win);
        }
        // The HP-zero message is set now and shown further down, after the race-end work.
        if (!win&& pPlayerHost.pHp <= 0)
        {
            instance.mFinishGameTips = TextSystem.instance.pGameText.GetData("Game.fail.Text.hp0");
        }

        mRaceOver = true;

        //计算上传分数
        MissionArchiveInfo currMAI = PlayerArchiveMgr.instance.GetMissionArchive(mCurMissionInfo.pItemId);
        // Both values are replaced by IfCanUnlockNextMission in the unlock loop before they are
        // read.
        MissionArchiveInfo nextMAI = PlayerArchiveMgr.instance.GetMissionArchive(mCurMissionInfo.pItemId + 1);
        bool ifSetNextMissionCanPlay = false;
        ItemInfo nextMissionItemInfo = ItemSystem.instance.GetItemInfo(mCurMissionInfo.pItemId + 1);
        if (currMAI != null)
        {
			// A probation run ends here. The saved real gun goes back into the archive, and
			// mIfRequestInvincible is set, which suppresses the probation and fail-helper offers
			// unless the Invincible gift was bought.
			if(pIfProbationGun)
			{
				PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId = mTrueGunId;
				pIfProbationGun = false;
                mIfRequestInvincible = true; 
			}

            // Race time is truncated to whole seconds before it is added to the lifetime total.
            PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMissionPlaySecAccCnt += (uint)mTimeEscape;

            if (win)
            {
                // Counts the win, then maps rank to stars: 1st gets 3, 2nd gets 2, 3rd gets 1 and
                // any lower rank gets 0.
                PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMissionWinAccCnt++;

                //星星
                if (pCurRank == 1)
                {
                    mStarCnt = 3;
                }
                else if (pCurRank == 2)
                {
                    mStarCnt = 2;
                }
                else if (pCurRank == 3)
                {
                    mStarCnt = 1;
                }
                else
                {
                    mStarCnt = 0;
                }

                if (mStarCnt == 3)
                {
                    mGet3StarCnt = 1;
                }

                // A mission with no stored stars is passed for the first time and pays the
                // first-pass award, fragments included. Repeat wins pay the common coin and
                // crystal award and leave mBaseFragmentCnt at the 0 set in DoInit.
                if (currMAI.pStarCnt == 0)
                {
                    mIfFirstPass = true;
                    mBaseCoinCnt = mCurMissionInfo.pMissionCfg.pFirstPassAwardCoin;
                    mBaseCrystalCnt = mCurMissionInfo.pMissionCfg.pFirstPassAwardCrystal;
                    mBaseFragmentCnt = mCurMissionInfo.pMissionCfg.pFirstPassAwardFragment;
                }
                else
                {
                    mBaseCoinCnt = mCurMissionInfo.pMissionCfg.pCommonAwardCoin;
                    mBaseCrystalCnt = mCurMissionInfo.pMissionCfg.pCommonAwardCrystal;
                }

                // A time lower than or equal to the stored best counts as a new best; the stored
                // best time itself is not written here.
                if (currMAI.pFinishBestTime >= mTimeEscape)
                {
                    pIfNewScore = true;
                }
                else
                {
                    pIfNewScore = false;
                }

                // VIP multipliers apply to both the picked-up and the base amounts, each rounded:
                // VIP_1 gives coin × 1.4, VIP_2 coin × 1.7, VIP_3 coin × 1.7 plus crystal and
                // score × 1.4, and VIP_4 doubles coin, crystal and score. Example: 300 coins at
                // VIP_2 become 510, a coin multiplier of 1.2 then makes 612, and the double-coin
                // gift makes 1224.
                EVipLevel vip = LogicVIP.instance.getCurrentVipLevel();
                if (vip == EVipLevel.VIP_1)
                {
                    mCoin = (uint)Mathf.Round(1.4f * mCoin);
                    mBaseCoinCnt = (uint)Mathf.Round(1.4f * mBaseCoinCnt);
                }
                else if (vip == EVipLevel.VIP_2)
                {
                    mCoin = (uint)Mathf.Round(1.7f * mCoin);
                    mBaseCoinCnt = (uint)Mathf.Round(1.7f * mBaseCoinCnt);
                }
                else if (vip == EVipLevel.VIP_3)
                {
                    mCoin = (uint)Mathf.Round(1.7f * mCoin);
                    mBaseCoinCnt = (uint)Mathf.Round(1.7f * mBaseCoinCnt);
                    mBaseCrystalCnt = (uint)Mathf.Round(1.4f * mBaseCrystalCnt);
                    mCrystal = (uint)Mathf.Round(1.4f * mCrystal);
                    mScore = (uint)Mathf.Round(1.4f * mScore);

                }
                else if (vip == EVipLevel.VIP_4)
                {
                    mCoin += mCoin;
                    mBaseCoinCnt += mBaseCoinCnt;
                    mCrystal += mCrystal;
                    mBaseCrystalCnt += mBaseCrystalCnt;
                    mScore += mScore;
                }
                //属性附加
                mCoin = (uint)Mathf.Round(pCharacterCoinMul * mCoin);
                // The character multiplier applies after VIP and before the double-coin gift, so
                // each step rounds the previous step's result.
                mBaseCoinCnt = (uint)Mathf.Round(pCharacterCoinMul * mBaseCoinCnt);




                // Every win queues the random reward page, which the finish page shows.
                mIfShowRandomCard = true;

                //礼包
                if(LogicGiftSystem.instance.IsEverBuy(EGiftID.BuyDoubleCoin))
                {
                    mCoin *= 2;
                    mBaseCoinCnt *= 2;

                }
            }
            else
            {
                // A loss forfeits everything picked up and every base award.
                mStarCnt = 0;

                mCoin = 0;
                mBaseCoinCnt = 0;
                mFragment = 0;
                mBaseFragmentCnt = 0;
                mCrystal = 0;
                mBaseCrystalCnt = 0;
                mChest = 0;
                mScore = 0;
                mGet3StarCnt = 0;
            }

            // Only an improved star count is saved, and only then does the unlock chain run.
            if (currMAI.pStarCnt < mStarCnt)
            {
                currMAI.pStarCnt = mStarCnt;

                uint preUnclockId = mCurMissionInfo.pItemId;
                // Walks forward from the current mission. Each step asks IfCanUnlockNextMission
                // about preUnclockId, which fills nextMAI and nextMissionItemInfo. The walk
                // continues while the next mission can be unlocked or is already unlocked,
                // clearing pIsLock and firing the feature unlocks tied to mission ids 6, 11, 21
                // and 31. It stops at the first mission that stays locked or has no archive entry.
                while (true)
                {
                    if (ItemSystem.instance.pMissionCfgMgr.IfCanUnlockNextMission(preUnclockId, out nextMAI, out nextMissionItemInfo) || !(nextMAI != null && nextMAI.pIsLock > 0 || nextMAI == null))
                    {
                        ++preUnclockId;
                        if (nextMAI != null && nextMAI.pIsLock != 0)
                        {
                            nextMAI.pIsLock = 0;
                            if (!ifSetNextMissionCanPlay)
                            {
                                ifSetNextMissionCanPlay = true;
                            }
                        }

                        if (nextMAI != null && nextMAI.pIsLock == 0)
                        {
                            // A new-function page is requested for every unlocked mission in the
                            // chain, but entries are added only for the feature-bearing ids below.
                            UIPGetNewFunction uipGetNewFunction = UIPageSystem.instance.CreateAndGetUIPage<UIPGetNewFunction>();

                            //模式， 宠物，专精系统
                            if (nextMAI.pId == 6)
                            {
                                // Mission 6 unlocks the pet system once. The tip is added only
                                // when the pet switch is on, but the pet-page-visited flag is
                                // reset either way.
                                if (LogicPet.instance.pIsLockPetSystem)
                                {
                                    LogicPet.instance.pIsLockPetSystem = false;
                                    if (LogicSwitch.instance.pShowPet)
                                    {
                                     uipGetNewFunction.AddInfo(TextSystem.instance.pGameText.GetData("NewFunctionTip.Title"), TextSystem.instance.pGameText.GetData("NewFunctionTip.UnlockPet"));
                                    }
                                    PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsInPetPageEver = 0;
                                    PlayerArchiveMgr.instance.SaveIsInPetPageEver(false);
                                }

                            }
                            else if (nextMAI.pId == 11)
                            {
                                // Mission 11 unlocks the skill system and endless map 1. At VIP_2
                                // to VIP_4, endless tickets are also topped up to pMaxEndlessCnt:
                                // holding 1 of a maximum of 3 adds 2.
                                if (LogicSkill.instance.pIsLockSkillSystem)
                                {
                                    LogicSkill.instance.pIsLockSkillSystem = false;
                                    uipGetNewFunction.AddInfo(TextSystem.instance.pGameText.GetData("NewFunctionTip.Title"), TextSystem.instance.pGameText.GetData("NewFunctionTip.UnlockSkill"));
                                    PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsInSkillPageEver = 0;
                                    PlayerArchiveMgr.instance.SaveIsInSkillPageEver(false);
                                }

                                if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap1UnLock == 0)
                                {
                                    PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap1UnLock = 1;
                                    if (LogicSwitch.instance.pEndlessBtnShow)
                                    {
                                     uipGetNewFunction.AddInfo(TextSystem.instance.pGameText.GetData("NewFunctionTip.Title"), TextSystem.instance.pGameText.GetData("NewFunctionTip.UnlockEndlessMap1"));
                                    }
                                    PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsInEndlessPageEver = 0;
                                    PlayerArchiveMgr.instance.SaveIsInEndlessPageEver(false);


                                    EVipLevel vipnext = LogicVIP.instance.getCurrentVipLevel();
                                    if (vipnext == EVipLevel.VIP_2 || vipnext == EVipLevel.VIP_3 || vipnext == EVipLevel.VIP_4)
                                    {
                                        ItemArchiveInfo info = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.ENDLESSTICKET_ITEM_ID);
                                        if(info!=null)
                                        {
                                            if(info.pCount < PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMaxEndlessCnt)
                                            {
                                                PlayerArchiveMgr.instance.UpdateEndlessTicket((int)(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMaxEndlessCnt - info.pCount), true);
                                            }
                                        }
                                        
                                    }
                                }
                            }
                            else if (nextMAI.pId == 21)
                            {
                                // Missions 21 and 31 each unlock one further endless map, once.
                                if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap2UnLock == 0)
                                {
                                    PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap2UnLock = 1;
                                    if (LogicSwitch.instance.pEndlessBtnShow)
                                    {
                                     uipGetNewFunction.AddInfo(TextSystem.instance.pGameText.GetData("NewFunctionTip.Title"), TextSystem.instance.pGameText.GetData("NewFunctionTip.UnlockEndlessMap2"));

                                    }
                                }
                            }
                            else if (nextMAI.pId == 31)
                            {
                                if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap3UnLock == 0)
                                {
                                    PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap3UnLock = 1;
                                    if (LogicSwitch.instance.pEndlessBtnShow)
                                    {
                                     uipGetNewFunction.AddInfo(TextSystem.instance.pGameText.GetData("NewFunctionTip.Title"), TextSystem.instance.pGameText.GetData("NewFunctionTip.UnlockEndlessMap3"));

                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                       
                        break;
                    }
                }


                PlayerArchiveMgr.instance.SaveMissionData(false);

               
            }
        }




        if (win)
        {
            // Account credit and the task checks happen 2.3 seconds later in OnBlockOPCheckTask,
            // and only after a win.
            UIPageSystem.instance.pBlockOP.BeginNoBlock(2.3f, OnBlockOPCheckTask);
        }

		// Flags the probation or fail-helper offer for a starless finish (any loss, or a win below
		// 3rd place), unless a probation run just ended without the Invincible gift.
		if (mIfRequestInvincible && !LogicGiftSystem.instance.IsEverBuy(EGiftID.Invincible))
		{

		}
		else
        {
            if (mStarCnt == 0)
            {
                mIfShowGunProbation = true;
            }
        }

        // Stops the music, the combo, the aim marker, the HUD and the host's engine; the other
        // roster engines are left running.
        AudioSystem.instance.pBGMusic.Atom_StopFade();
        StopComboNow();

        StopPlayerAimEffectNow();
        mUIPage.Hide();
        mPlayerHost.StopEngineNow();


        if (win)
        {
            AudioSystem.instance.pSound.PlayGameSound("Win");
        }
        else
        {
            AudioSystem.instance.pSound.PlayGameSound("Lose");
        }
        if (!String.IsNullOrEmpty(mFinishGameTips))
        {
            UIPageSystem.instance.pFloatTips.Show(mFinishGameTips);
        }

        CameraMgr.instance.SwitchFinishAnimaCamera();

        // A DuiKangSai win is passed to the finish page as 1st place; the stars were already
        // worked out from the live rank above.
        if (mCurMissionInfo.pMissionCfg.pRealRaceMode == ERaceMode.DuiKangSaiMode &&win)
        {
            mCurRank = 1;
        }
        

        UIPageSystem.instance.pBlockOP.BeginNoBlock(4f, OnBlockOPFinishToShowFinishPage);

        // The rating dialog comes first. It needs pIsPopOnce unset, a player who has neither rated
        // nor claimed the reward, a pop count below the limit, at least 2 stars, and a mission at
        // or beyond LogicRating.POP_MISSION. Otherwise, from mission 3 on, a requested finish ad
        // or a due loop ad plays after 2.5 seconds on a loss or 5 on a win.
        if (!LogicRating.instance.pIsPopOnce && 
            !PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsObtainRatingReward &&
            !PlayerArchiveMgr.instance.pPlayerArchiveInfo.pWasGotoRating &&
            LogicRating.POP_LIMIT > PlayerArchiveMgr.instance.pPlayerArchiveInfo.pPopRatingCount &&
             mStarCnt >= 2 &&
             mCurMissionInfo.pItemId >= LogicRating.POP_MISSION
            )
        {
            float popTime = 4.5f;
            LogicRating.instance.pIsPopOnce = true;
            UIPageSystem.instance.pBlockOP.Begin(popTime, OnBlockOPFinishPopRatingDialog);
            popTime += 1;
        }
        else if(mCurMissionInfo.pItemId >= 3)
        {
            if(ifPlayGoogleAdOnFinish)
            {
                // A requested finish ad also restarts the loop cooldown, so a loop ad does not
                // follow right after it.
                UIPageSystem.instance.pFloatTips.Show(TextSystem.instance.pGameText.GetData("Mission.Revive_AD.Desc"));

                ifPlayGoogleAdOnFinish = false;
                float popTime = 2.5f;
                if(win)
                {
                    popTime = 5f;
                }
                UIPageSystem.instance.pBlockOP.Begin(popTime, OnBlockFinishPlayGoogleAd);
                LogicAds.instance.RefreshAdLoopPlayCDTime();
            }
            else if(LogicAds.instance.mIsCanPlayAdOnTimeLoop)
            {
                LogicAds.instance.mIsCanPlayAdOnTimeLoop = false;
                float popTime = 2.5f;
                if (win)
                {
                    popTime = 5f;
                }
                UIPageSystem.instance.pBlockOP.Begin(popTime, OnBlockFinishPlayGoogleAd);
            }
            
        }






    }


    /// <summary>
    /// Settlement for wins only: it reports the tasks and achievements, then credits the account
    /// with coins (picked up plus base), score as MonsterSoul, chests, fragments and crystals. The
    /// base parts are added here, after all the multipliers in FinishGame.
    /// </summary>
    private void OnBlockOPCheckTask(object userData)
    {
        GameCheckDailyTask(false);
        GameCheckAchievementTask(false);

        LogicAchievement.instance.CheckAndFinishAchievement(EAchievementType.StarCnt, PlayerArchiveMgr.instance.GetGotAllStarCnt(), false);
        LogicAchievement.instance.CheckAndFinishAchievement(EAchievementType.FinishMission, PlayerArchiveMgr.instance.GetNearestMissionId(), false);
        //更新账户
        PlayerArchiveMgr.instance.UpdateCoin((int)(mCoin + mBaseCoinCnt), false);
        // Score is cast to int for the account update, as are all the other totals.
        PlayerArchiveMgr.instance.UpdateMonsterSoul((int)mScore, false);
        PlayerArchiveMgr.instance.UpdateChest((int)mChest, false);
        PlayerArchiveMgr.instance.UpdateGunFragment((int)(mFragment + mBaseFragmentCnt), false);
        PlayerArchiveMgr.instance.UpdateCrystal((int)(mCrystal + mBaseCrystalCnt), false);
    }
    void OnBlockOPFinishPopRatingDialog(object userData)
    {
        LogicRating.instance.PopRatingDialog();
    }
    /// <summary>
    /// A userData of "MainMenuAd" selects the B3 ad-type set; anything else, including the null
    /// passed by the finish flow, selects B2. An ad that plays mutes all sound until CallBackAd
    /// sees AdClosed, and a failed one only restarts the loop cooldown.
    /// </summary>
    public void OnBlockFinishPlayGoogleAd(object userData)
    {
        bool isSucess = false;
        // A userData that is not a string becomes null through the as cast.
        string userDataStr = userData != null ? userData as string : null;
        if (null != userDataStr && userDataStr== "MainMenuAd")
        {
            isSucess = LogicAds.instance.PlayAd(LogicSwitch.instance.pAdType1B3, LogicSwitch.instance.pAdType2B3, LogicSwitch.instance.pAdType3B3);
            
        }
        else
        {
            isSucess = LogicAds.instance.PlayAd(LogicSwitch.instance.pAdType1B2, LogicSwitch.instance.pAdType2B2, LogicSwitch.instance.pAdType3B2);

        }
        if (isSucess)
        {
            AudioSystem.instance.SetBlock(ESoundBlockType.All);

        }
        else
        {
            LogicAds.instance.RefreshAdLoopPlayCDTime();
        }
    }

    /// <summary>
    /// Sound is unblocked only when music is enabled in the archive, so a player who turned music
    /// off stays muted.
    /// </summary>
    private void CallBackAd(string msg)
    {
        if (!string.IsNullOrEmpty(msg) && "AdClosed" == msg)
        {
            if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsOpenMusic)
            {
                AudioSystem.instance.SetBlock(ESoundBlockType.None);
            }

            LogicAds.instance.RefreshAdLoopPlayCDTime();
        }
       
    }

    /// <summary>
    /// Ends an endless run; mRaceOver makes later calls return at once. It pays the common mission
    /// award, adds time and rank bonuses to the endless score if the host is still alive, records a
    /// best score per map, and converts score to coins at 1 per 1000. It then applies the same VIP,
    /// character and gift multipliers as FinishGame and credits the account at once. Unlike
    /// FinishGame, it plays the win sound and sets 3 stars whatever the outcome.
    /// </summary>
    public void FinishEndless()
	{
         
        if (mRaceOver)
        {
            return;
        }


        if (mPlayerHost.pHp <= 0)
        {
            instance.mFinishGameTips = TextSystem.instance.pGameText.GetData("Challenge.fail.Text.hp0");
        }

        PlayerArchiveMgr.instance.pPlayerArchiveInfo.pEndlessPlaySecAccCnt += (uint)mTimeEscape;
       
		mRaceOver = true;

        //计算上传分数
        MissionArchiveInfo currMAI = PlayerArchiveMgr.instance.GetMissionArchive(mCurMissionInfo.pItemId);
        ItemInfo nextMissionItemInfo = ItemSystem.instance.GetItemInfo(mCurMissionInfo.pItemId + 1);
        bool ifSetNextMissionCanPlay = false;
        if (currMAI != null)
        {
            #region 关卡奖励(关卡与无尽合并后，才添加改变)
            // Endless runs always pay the common coin and crystal award of the mission entry.
            mBaseCoinCnt = mCurMissionInfo.pMissionCfg.pCommonAwardCoin;
            mBaseCrystalCnt = mCurMissionInfo.pMissionCfg.pCommonAwardCrystal;
            #endregion

            #region 无尽得分
            pIfNewScore = false;
            mStarCnt = 3;
            Debug.LogWarning("==TextLog==actionScore = " + LogicEndless.instance.pCurScore);
            uint rankScore = 0; //排名加分
            uint timeScore = 0; //时间加分
            // Maps 1, 2 and 3 scale the time and rank bonuses by 1, 1.5 and 2.
            float multiCoin = 1f; //地图不同倍率奖励

            if (LogicEndless.instance.pSelectedMapId == 1)
            {
                multiCoin = 1f;
            }
            else if (LogicEndless.instance.pSelectedMapId == 2)
            {
                multiCoin = 1.5f;

            }
            else if (LogicEndless.instance.pSelectedMapId == 3)
            {
                multiCoin = 2f;

            }

            // A host at 0 HP gets no time or rank bonus and keeps only the points gathered during
            // the run.
            if (mPlayerHost.pHp > 0)
            {
                
                // Faster runs score more. 200 seconds on map 2 gives 80000 × 1.5 / 200 = 600
                // points, which SetEndlessScore scales to 600 × 131.3 = 78780. Rank bonuses are
                // 800, 500, 350, 220, 100 and 50 for ranks 1 to 6, times the map factor; rank 7 or
                // lower gets none.
                timeScore = (uint)(80000 * multiCoin / mTimeEscape);
                if (pCurRank == 1)
                {
                    rankScore = (uint)(800 * multiCoin);
                }
                else if (pCurRank == 2)
                {
                    rankScore = (uint)(500 * multiCoin);
                }
                else if (pCurRank == 3)
                {
                    rankScore = (uint)(350 * multiCoin);
                }
                else if (pCurRank == 4)
                {
                    rankScore = (uint)(220 * multiCoin);
                }
                else if (pCurRank == 5)
                {
                    rankScore = (uint)(100 * multiCoin);
                }
                else if (pCurRank == 6)
                {
                    rankScore = (uint)(50 * multiCoin);
                }


                // LogType only selects which debug line is logged.
                SetEndlessScore(timeScore, 1);
                SetEndlessScore(rankScore, 2);

            }

            // Each map keeps its own best score in the archive.
            if (LogicEndless.instance.pSelectedMapId == 1)
            {
                if (LogicEndless.instance.pCurScore > PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap1BestScore)
                {
                    PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap1BestScore = LogicEndless.instance.pCurScore;
                    pIfNewScore = true;
                }

                // Every 1000 endless points add one base coin by integer division: 78780 points
                // add 78.
                mBaseCoinCnt += LogicEndless.instance.pCurScore / 1000;
            }
            else if (LogicEndless.instance.pSelectedMapId == 2)
            {
                if (LogicEndless.instance.pCurScore > PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap2BestScore)
                {
                    PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap2BestScore = LogicEndless.instance.pCurScore;

                    pIfNewScore = true;
                }
               
                mBaseCoinCnt += LogicEndless.instance.pCurScore / 1000;


            }
            else if (LogicEndless.instance.pSelectedMapId == 3)
            {
                if (LogicEndless.instance.pCurScore > PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap3BestScore)
                {
                    PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMap3BestScore = LogicEndless.instance.pCurScore;
                    pIfNewScore = true;
                }
            
                mBaseCoinCnt += LogicEndless.instance.pCurScore / 1000;
            }
            // Base coins of 1500 or more are replaced by 1600 to 1699 (integer Range excludes 200)
            // before the multipliers apply.
            if(1500u<= mBaseCoinCnt)
            {
                mBaseCoinCnt = (uint)(1500 + UnityEngine.Random.Range(100, 200));
            }
            #endregion

            #region VIP、属性
            // Uses the same VIP table as FinishGame.
            EVipLevel vip = LogicVIP.instance.getCurrentVipLevel();
            if (vip == EVipLevel.VIP_1)
            {
                mCoin = (uint)Mathf.Round(1.4f * mCoin);
                mBaseCoinCnt = (uint)Mathf.Round(1.4f * mBaseCoinCnt);
            }
            else if (vip == EVipLevel.VIP_2)
            {
                mCoin = (uint)Mathf.Round(1.7f * mCoin);
                mBaseCoinCnt = (uint)Mathf.Round(1.7f * mBaseCoinCnt);
            }
            else if (vip == EVipLevel.VIP_3)
            {
                mCoin = (uint)Mathf.Round(1.7f * mCoin);
                mBaseCoinCnt = (uint)Mathf.Round(1.7f * mBaseCoinCnt);
                mBaseCrystalCnt = (uint)Mathf.Round(1.4f * mBaseCrystalCnt);
                mCrystal = (uint)Mathf.Round(1.4f * mCrystal);
                mScore = (uint)Mathf.Round(1.4f * mScore);

            }
            else if (vip == EVipLevel.VIP_4)
            {
                mCoin += mCoin;
                mBaseCoinCnt += mBaseCoinCnt;
                mCrystal += mCrystal;
                mBaseCrystalCnt += mBaseCrystalCnt;
                mScore += mScore;
            }
            //属性附加
            mCoin = (uint)Mathf.Round(pCharacterCoinMul * mCoin);
            mBaseCoinCnt = (uint)Mathf.Round(pCharacterCoinMul * mBaseCoinCnt);

            //礼包
            if (LogicGiftSystem.instance.IsEverBuy(EGiftID.BuyDoubleCoin))
            {
                mCoin *= 2;
                mBaseCoinCnt *= 2;

            }
            #endregion

            #region 更新账户
            // Endless runs credit the account here, directly, instead of through
            // OnBlockOPCheckTask; only the final crystal update passes true.
            GameCheckDailyTask(false);
            GameCheckAchievementTask(false);
            //更新账户
            PlayerArchiveMgr.instance.UpdateCoin((int)(mCoin + mBaseCoinCnt), false);
            PlayerArchiveMgr.instance.UpdateMonsterSoul((int)mScore, false);
            PlayerArchiveMgr.instance.UpdateChest((int)mChest, false);
            PlayerArchiveMgr.instance.UpdateGunFragment((int)(mFragment + mBaseFragmentCnt), false);
            PlayerArchiveMgr.instance.UpdateCrystal((int)(mCrystal + mBaseCrystalCnt), true);
            #endregion
            



        }




        AudioSystem.instance.pBGMusic.Atom_StopFade();
        StopComboNow();
        StopPlayerAimEffectNow();
        mUIPage.Hide();
        mPlayerHost.StopEngineNow();


        // The win sound plays for every endless finish, including an HP-zero end.
        AudioSystem.instance.pSound.PlayGameSound("Win");

        if (!String.IsNullOrEmpty(mFinishGameTips))
        {
            UIPageSystem.instance.pFloatTips.Show(mFinishGameTips);
        }

        CameraMgr.instance.SwitchFinishAnimaCamera();


        // The finish page opens after 4 seconds.
        UIPageSystem.instance.pBlockOP.Begin(4f, OnBlockOPFinishToShowFinishPage);
	}

    /// <summary>
    /// Shows the finish page with every reward value. For missions with mIfShowGunProbation set, it
    /// also opens the gun-probation page when the first probation is unused and the probation gun
    /// is not owned, and the fail-helper page otherwise. The random reward page follows wins.
    /// Endless runs upload the score when IfCurDpsBetterThan returns false.
    /// </summary>
    private void OnBlockOPFinishToShowFinishPage(object userData)
    {
        if (!instance.pCurMissionInfo.pMissionCfg.pIsEndless)
        {
            // Sets the battle mode from the mission config, for whatever runs after the finish
            // page.
            mBattleMode = EBattleMode.MissionMode;
        }
        else
        {
            mBattleMode = EBattleMode.EndlessMode;
        }
        UIPFinishMission uipPageFinish = UIPageSystem.instance.CreateAndGetUIPage<UIPFinishMission>();
        uipPageFinish.AnimationShow();
        uipPageFinish.SetScoreDelay(1f, true, mStarCnt > 0, mStarCnt, pCurRank, mCoin ,mBaseCoinCnt, mScore, mCrystal, mBaseCrystalCnt, mChest, mFragment, mBaseFragmentCnt);

        AudioSystem.instance.pBGMusic.Atom_StopFade();

        if(mIfRequestInvincible && !LogicGiftSystem.instance.IsEverBuy(EGiftID.Invincible))
        {

        }
        else
        {
            // The flag is consumed here, so the offer appears once per finish.
            if (mIfShowGunProbation && !pCurMissionInfo.pMissionCfg.pIsEndless)
            {
                mIfShowGunProbation = false;
                // Both conditions must hold for the probation page; otherwise the fail-helper page
                // is shown.
                if (!PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsFirstGunProbation &&
                   PlayerArchiveMgr.instance.GetItemArchiveInfo(pProbationGunId) == null)
                {
                    UIPGunProbation gunProbationPage = UIPageSystem.instance.CreateAndGetUIPage<UIPGunProbation>();
                    if (gunProbationPage != null)
                    {
                        gunProbationPage.AnimationShow();
                    }
                }
                else
                {
                    UIPMissionFailHelper failHelperPage = UIPageSystem.instance.CreateAndGetUIPage<UIPMissionFailHelper>();
                    if (failHelperPage != null)
                    {
                        failHelperPage.AnimationShow();
                    }
                }
            }

        }

        

        // Only FinishGame sets this flag, on a win; DoInit clears it.
        if (mIfShowRandomCard)
        {
            UIPRandomReward uipRandomReward = UIPageSystem.instance.CreateAndGetUIPage<UIPRandomReward>();
            if (uipRandomReward != null)
            {
                uipRandomReward.AnimationShow();
            }
        }
        if (pCurMissionInfo.pMissionCfg.pIsEndless && !LogicEndless.instance.IfCurDpsBetterThan())
        {
            LogicEndless.instance.BeginUploadScore();
        }
    }

    /// <summary>
    /// Applies to every roster entry, including the AI racers and the cars made by
    /// CreatePingminChe.
    /// </summary>
    public void StartEngineNow()
    {
        for (int i = 0; i < mPlayersList.Count; ++i)
        {
            mPlayersList[i].StartEngineNow();
        }
    }
    public void StopEngineNow()
    {
        for (int i = 0; i < mPlayersList.Count; ++i)
        {
            mPlayersList[i].StopEngineNow();
        }
    }
	
    /// <summary>
    /// Adds 100 coins per pickup. For the pet item id checked here, a successful trigger doubles
    /// the count first, so one pickup gives 200. It also updates the coin HUD, extends the combo,
    /// shows the pickup tip and adds 3 base points to the endless score.
    /// </summary>
    public void PickCoin(int cnt = 1)
    {
        if (mPlayerHost.PetData != null && mPlayerHost.PetData.pItemId == 40004)   // 金币双倍宠物
        {
            if (mPlayerHost.pPet != null && mPlayerHost.pPet.IfTriggerDoubleCoin())
            {
                cnt *= 2;
            }
        }

        // Example: cnt 1 doubled to 2 adds 200 to mCoin.
        mCoin += (uint)(cnt * 100);

        mUIPage.RefreshCoinUI((int)mCoin);
        RunComboAction(EComboAction.PickItem);
        ShowGetPropTipsTime("Coin", (uint)(cnt * 100));

        //获得道具积分
        if (mPlayerHost.pIsHost)
        {
            // Passes 3 base points, which SetEndlessScore scales by map.
            SetEndlessScore(3);
        }
    }
	
    /// <summary>
    /// Adds to the endless score only in endless missions: score × 101.3, 131.3 or 161.3 for maps 1
    /// to 3, truncated; other map ids add 0. Example: a crystal pickup's 3 points on map 1 add 303.
    /// </summary>
    public void SetEndlessScore(uint score,int LogType = 0)
    {
        if (instance.pCurMissionInfo.pMissionCfg.pIsEndless)
        {
            uint tempScore = 0;
            if (LogicEndless.instance.pSelectedMapId == 1)
            {
                tempScore = (uint)(score * 101.3f);
            }
            else if (LogicEndless.instance.pSelectedMapId == 2)
            {
                tempScore = (uint)(score * 131.3f);
            }
            else if (LogicEndless.instance.pSelectedMapId == 3)
            {
                tempScore = (uint)(score * 161.3f);
            }
            LogicEndless.instance.pCurScore += tempScore;

            if (LogType == 1)
            {
                Debug.LogWarning("==TextLog==timeScore = " + tempScore);
            }
            else if (LogType == 2)
            {
                Debug.LogWarning("==TextLog==rank = " + mCurRank + "   rankScore = " + tempScore);

            }


          
            mUIPage.SetTxtEndlessScore(LogicEndless.instance.pCurScore);
        }
    }
	
	/// <summary>
	/// Each crystal pickup adds 12 crystals and 3 endless points and extends the combo.
	/// </summary>
	public void PickCrystal(int cnt = 1)
    {
        mCrystal += (uint)(cnt * 12);
		RunComboAction(EComboAction.PickItem);

        //获得道具积分
        if (mPlayerHost.pIsHost)
        {
            SetEndlessScore(3);
        }

        ShowGetPropTipsTime("Crystal", (uint)(cnt * 12));
	}
	
	/// <summary>
	/// Each FengMi pickup adds 15 score and 4 endless points.
	/// </summary>
	public void PickFengMi(int cnt = 1)
    {
        mScore += (uint)(cnt * 15);
		RunComboAction(EComboAction.PickItem);

        //获得道具积分
        if (mPlayerHost.pIsHost)
        {
            SetEndlessScore(4);
        }

        ShowGetPropTipsTime("FengMi", (uint)(cnt * 15));
	}
	
	/// <summary>
	/// Each fragment pickup adds 4 fragments and 4 endless points.
	/// </summary>
	public void PickFragment(int cnt = 1)
	{
		mFragment += (uint)(cnt * 4);
		RunComboAction(EComboAction.PickItem);


        //获得道具积分
        if (mPlayerHost.pIsHost)
        {
            SetEndlessScore(4);
        }


        ShowGetPropTipsTime("Fragment", (uint)(cnt * 4));
	}
	
	/// <summary>
	/// Each chest pickup adds one chest and 5 endless points.
	/// </summary>
	public void PickChest(int cnt = 1)
    {
        mChest += (uint)(cnt);
        RunComboAction(EComboAction.PickItem);

        //获得道具积分
        if (mPlayerHost.pIsHost)
        {
            SetEndlessScore(5);
        }

        ShowGetPropTipsTime("Chest", (uint)(cnt));
    }

    /// <summary>
    /// Rolls a prop for the host and refreshes the prop button; the host keeps the prop until it is
    /// used.
    /// </summary>
    public void PickPropBox_PlayerHost()
    {
        PropBoxRandomItem(instance.pPlayerHost);
        mUIPage.RefreshPropUI();
        ShowGetPropTipsTime("PropBox", 1);
    }

    /// <summary>
    /// AI cars use a rolled prop at once and then clear it. DanQi triggers a speed-up and HuDun
    /// makes the AI invincible. MaFengWo aims at the host with a 10% chance on missions 1 to 3 and
    /// 20% after that.
    /// </summary>
    public void PickPropBox_AiCar(NPC aiCar)
    {
        PropBoxRandomItem(aiCar);
        if (aiCar.pCurPropItem == EPropBoxItem.DanQi)
        {
            aiCar.TriggerSpeedUpN2o();
        }
        else if (aiCar.pCurPropItem == EPropBoxItem.HuDun)
        {
            aiCar.TriggerInvincible();
        }
        else if (aiCar.pCurPropItem == EPropBoxItem.MaFengWo)
        {
            float aimProb = 10f;
            if (1u <= mCurMissionInfo.pItemId && 3u >= mCurMissionInfo.pItemId)
            {
                aimProb = 10f;
            }
            else
            {
                aimProb = 20f;
            }

            if (UnityEngine.Random.Range(0f, 100f) < aimProb)
            {
                TriggerAimHost();
            }
        }
        aiCar.pCurPropItem = EPropBoxItem.None;
    }

    private void ShowGetPropTipsTime(string itemName, uint getCnt)
    {
        instance.mUIPage.ShowGetPropTips(itemName, getCnt);
    }

    /// <summary>
    /// Integer Random.Range(1, 4) yields 1 to 3, so only the enum values 1, 2 and 3 can be rolled.
    /// </summary>
    public void PropBoxRandomItem(NPC player)
    {
        player.pCurPropItem = EPropBoxItem.None;
        player.pCurPropItem = (EPropBoxItem)UnityEngine.Random.Range(1, 4);
    }

    /// <summary>
    /// Replaces a racer that is not a car with a new car at the same pose, track progress and
    /// speed. It returns null without changing anything if the racer is already a car, changed less
    /// than 3 real seconds ago, or is not in mPlayersList. A host becomes a new Car that takes over
    /// mPlayerHost, the object name and the pet; an AI becomes an AiCar built from the old object.
    /// The old object is stopped and destroyed, and the new one is appended to the roster.
    /// </summary>
    public NPC ChangeToCar(NPC boat)
    {
        if(boat.pIsCar)
        {
            return null;
        }
        // Real time is used, so the 3-second cooldown keeps running while the game is paused with
        // timeScale 0.
        float nowTi = Time.realtimeSinceStartup;
        if(nowTi - boat.mLastChangeTi < 3f)
        {
            return null;
        }

        // Removing first makes the membership check and the removal one step; a racer that is not
        // listed is left untouched.
        if(!mPlayersList.Remove(boat))
        {
            return null;
        }

        NPC carSpawn;
        // For the host, mPlayerHost is switched before the pet moves, so ChangeFollowNPC receives
        // the new vehicle.
        if(boat.pIsHost)
        {
            carSpawn = new Car();
            mPlayerHost = carSpawn;
            mPlayerHost.mMainGO.name = boat.mMainGO.name;

            //更新宠物， 把宠物从即将被删除的npc身上移到新的npc身上
            if(boat.pPet != null)
            {
                boat.pPet.ChangeFollowNPC(mPlayerHost);
                boat.pPet = null;
            }
            
        }
        else
        {
            carSpawn = new AiCar(boat.pIsPingminChe, boat);
            carSpawn.mAiCPOffset = boat.mAiCPOffset;
        }

        // The rigidbody position and forward are copied, and the body rotation is rebuilt from the
        // old body's forward and up.
        carSpawn.mRigidbodyTransform.position = boat.mRigidbodyTransform.position;
        carSpawn.mRigidbodyTransform.forward = boat.mRigidbodyTransform.forward;
        carSpawn.mBodyTransform.rotation = Quaternion.LookRotation(boat.mBodyTransform.forward, boat.mBodyTransform.up);

        // Track progress and motion are carried over so that ranking and lap counting continue
        // without a jump.
        carSpawn.pCurCPId = boat.pCurCPId;
        carSpawn.pCurLap = boat.pCurLap;
        carSpawn.mMaxSpeed = boat.mMaxSpeed;
        carSpawn.mMoveSpeed = boat.mMoveSpeed;
        carSpawn.mMoveSpeed0 = boat.mMoveSpeed0;
        carSpawn.pSpeedUpDuration = boat.pSpeedUpDuration;
        carSpawn.mMoveDirection = boat.mMoveDirection;
        carSpawn.mCtrlEnable = boat.mCtrlEnable;


        carSpawn.mHpShowTime = boat.mHpShowTime;
        
        // The character model and skill state move across before InitCapability and the engine
        // start.
        carSpawn.SetCharacter(boat.mCharacterObj);
        carSpawn.InheritSkillStatus(boat);
        carSpawn.InitCapability();

        carSpawn.StartEngineNow();

        // The camera moves only if it was following the replaced racer.
        if (CameraMgr.instance.mFollowPlayer.IsEquals(boat))
        {
            CameraMgr.instance.SetFollow(carSpawn);
        }

        // The old object is shut down only after the new one is fully set up from its fields.
        boat.StopEngineNow();
        boat.StopDriftNow();
        boat.StopSpeedUpNow();
        boat.DoDestroy();

        // Stamped after the swap, so the new object starts its own 3-second cooldown.
        carSpawn.mLastChangeTi = nowTi;
        mPlayersList.Add(carSpawn);

        if(carSpawn.pIsHost)
        {
            AudioSystem.instance.pSound.PlayGameSound("BianxingDone");
        }

        return carSpawn;
    }

    /// <summary>
    /// Same swap as ChangeToCar, producing a Boat for the host or an AiBoat for others, and
    /// returning null under the same three conditions.
    /// </summary>
    public NPC ChangeToBoat(NPC car)
    {
        if (car.pIsBoat)
        {
            return null;
        }
        float nowTi = Time.realtimeSinceStartup;
        if (nowTi - car.mLastChangeTi < 3f)
        {
            return null;
        }

        if (!mPlayersList.Remove(car))
        {
            return null;
        }

        NPC boatSpawn;
        if (car.pIsHost)
        {
            boatSpawn = new Boat();
            mPlayerHost = boatSpawn;
            mPlayerHost.mMainGO.name = car.mMainGO.name;

            //更新宠物， 把宠物从即将被删除的npc身上移到新的npc身上
            if (car.pPet != null)
            {
                car.pPet.ChangeFollowNPC(mPlayerHost);
                car.pPet = null;
            }

        }
        else
        {
            boatSpawn = new AiBoat(car.pIsPingminChe, car);
            boatSpawn.mAiCPOffset = car.mAiCPOffset;
        }

        boatSpawn.mRigidbodyTransform.position = car.mRigidbodyTransform.position;
        boatSpawn.mRigidbodyTransform.forward = car.mRigidbodyTransform.forward;
        boatSpawn.mBodyTransform.rotation = Quaternion.LookRotation(car.mBodyTransform.forward, car.mBodyTransform.up);

        boatSpawn.pCurCPId = car.pCurCPId;
        boatSpawn.pCurLap = car.pCurLap;
        boatSpawn.mMaxSpeed = car.mMaxSpeed;
        boatSpawn.mMoveSpeed = car.mMoveSpeed;
        boatSpawn.mMoveSpeed0 = car.mMoveSpeed0;
        boatSpawn.pSpeedUpDuration = car.pSpeedUpDuration;
        boatSpawn.mMoveDirection = car.mMoveDirection;
        boatSpawn.mExitGroupY = car.mExitGroupY;
        boatSpawn.mCtrlEnable = car.mCtrlEnable;


        boatSpawn.mHpShowTime = car.mHpShowTime;

        boatSpawn.SetCharacter(car.mCharacterObj);
        boatSpawn.InheritSkillStatus(car);
        boatSpawn.InitCapability();
        boatSpawn.StartEngineNow();

        if (CameraMgr.instance.mFollowPlayer.IsEquals(car))
        {
            CameraMgr.instance.SetFollow(boatSpawn);
        }

        car.StopEngineNow();
        car.StopDriftNow();
        car.StopSpeedUpNow();
        car.DoDestroy();

        boatSpawn.mLastChangeTi = nowTi;
        mPlayersList.Add(boatSpawn);

        if (boatSpawn.pIsHost)
        {
            AudioSystem.instance.pSound.PlayGameSound("BianxingDone");
        }

        return boatSpawn;
    }

    /// <summary>
    /// Same swap as ChangeToCar, producing a Craft for the host or an AiCraft for others, and
    /// returning null under the same three conditions.
    /// </summary>
    public NPC ChangeToCraft(NPC car)
    {
        if (car.pIsCraft)
        {
            return null;
        }
        float nowTi = Time.realtimeSinceStartup;
        if (nowTi - car.mLastChangeTi < 3f)
        {
            return null;
        }

        if (!mPlayersList.Remove(car))
        {
            return null;
        }

        NPC craftSpawn;
        if (car.pIsHost)
        {
            craftSpawn = new Craft();
            mPlayerHost = craftSpawn;
            mPlayerHost.mMainGO.name = car.mMainGO.name;

            //更新宠物， 把宠物从即将被删除的npc身上移到新的npc身上
            if (car.pPet != null)
            {
                car.pPet.ChangeFollowNPC(mPlayerHost);
                car.pPet = null;
            }

        }
        else
        {
            craftSpawn = new AiCraft(car.pIsPingminChe, car);
            craftSpawn.mAiCPOffset = car.mAiCPOffset;
        }

        craftSpawn.mRigidbodyTransform.position = car.mRigidbodyTransform.position;
        craftSpawn.mRigidbodyTransform.forward = car.mRigidbodyTransform.forward;
        craftSpawn.mBodyTransform.rotation = Quaternion.LookRotation(car.mBodyTransform.forward, car.mBodyTransform.up);

        craftSpawn.pCurCPId = car.pCurCPId;
        craftSpawn.pCurLap = car.pCurLap;
        craftSpawn.mMaxSpeed = car.mMaxSpeed;
        craftSpawn.mMoveSpeed = car.mMoveSpeed;
        craftSpawn.mMoveSpeed0 = car.mMoveSpeed0;
        craftSpawn.pSpeedUpDuration = car.pSpeedUpDuration;
        craftSpawn.mMoveDirection = car.mMoveDirection;
        craftSpawn.mExitGroupY = car.mExitGroupY;
        craftSpawn.mCtrlEnable = car.mCtrlEnable;


        craftSpawn.mHpShowTime = car.mHpShowTime;

        craftSpawn.SetCharacter(car.mCharacterObj);
        craftSpawn.InheritSkillStatus(car);
        craftSpawn.InitCapability();
        craftSpawn.StartEngineNow();

        if (CameraMgr.instance.mFollowPlayer.IsEquals(car))
        {
            CameraMgr.instance.SetFollow(craftSpawn);
        }

        car.StopEngineNow();
        car.StopDriftNow();
        car.StopSpeedUpNow();
        car.DoDestroy();

        craftSpawn.mLastChangeTi = nowTi;
        mPlayersList.Add(craftSpawn);

        if (craftSpawn.pIsHost)
        {
            AudioSystem.instance.pSound.PlayGameSound("BianxingDone");
        }

        return craftSpawn;
    }

    /// <summary>
    /// Per-frame tick. It advances race time after the start and updates every roster entry, the
    /// host's pet and the object cache. It refreshes the HUD ranking, spawns cars through
    /// CreatePingminChe, runs the periodic aim check, the race-mode rules, weather effects and the
    /// combo timer.
    /// </summary>
    public void DoUpdate(float deltaTime)
    {
        if (mStartRace)
        {
            // Race time counts only after the countdown; deltaTime comes from the caller.
            mTimeEscape += deltaTime;
        }

        for (int i = 0; i < mPlayersList.Count; ++i)
        {
            // Scored AIs (pAI_id other than 0) at or below 0 HP are knocked out once: HP is
            // clamped to 0, the engine stops, and a 5-second relive timer is set that keeps this
            // block from running again.
            if (mPlayersList[i].pIsAi && mPlayersList[i].pAI_id != 0)
            {
                if (null != mUIPage)
                {
                    mUIPage.UpdateEnemyHpTipsPos(mPlayersList[i].pAI_id, mPlayersList[i], deltaTime);
                }
                if (mPlayersList[i].pHp <= 0 && mPlayersList[i].pAI_ReLiveTi == 0)
                {
                    mPlayersList[i].pHp = 0;
                    mPlayersList[i].StopEngineNow();
                    mPlayersList[i].pAI_ReLiveTi = 5f;

                }
            }
            mPlayersList[i].DoUpdate(deltaTime);
        }

        int tempAllCnt = 0;

        // Only the host's pet is ticked.
        if (mPlayerHost != null && mPlayerHost.pPet != null)
        {
            mPlayerHost.pPet.DoUpdate(deltaTime);
        }

		LogicGOCache.instance.DoUpdate(deltaTime);

        if (mUIPage != null && !mRaceOver)
        {
            // The time label refreshes every third frame, while the ranking is computed every
            // frame.
            if (Time.frameCount % 3 == 0)
            {
                mUIPage.RefreshTimeUI(mTimeEscape);
            }
            int lastRank = mCurRank;
            // Writes mCurRank directly, so pCurRank always holds this frame's rank.
            CalculateRanking(out mCurRank, out tempAllCnt);
            mUIPage.RefreshRankingUI(mCurRank, tempAllCnt);
            // After the first half second, moving up a place extends the combo and any rank change
            // shows a tip; lastRank greater than mCurRank means a better position.
            if (mTimeEscape > 0.5f)
            {
                if (lastRank > mCurRank)
                {
                    RunComboAction(EComboAction.PassOther);
                }
                if (lastRank != mCurRank)
                {
                    mUIPage.ShowRankTip(mCurRank);
                }
            }
        }

        CreatePingminChe(deltaTime);

        // Counts down every frame, even before the start and while the race is over.
        mCheckMiaozhunFreqTi -= deltaTime;

        // Aim check, run once per StaticDef period after 15 seconds of unpaused racing. The
        // ranking is recomputed so that the probabilities below use the current position.
        if (mStartRace && !mPause && mCheckMiaozhunFreqTi < 0 && mTimeEscape > 15)
        {
            mCheckMiaozhunFreqTi = StaticDef.CheckMiaozhunFreqTi;
            CalculateRanking(out mCurRank, out tempAllCnt);

            

            if (!pCurMissionInfo.pMissionCfg.pIsEndless)
            {
                // Missions 1 to 10 use 20%, later ones 33 × (1 + id × 0.015): id 20 gives 33 × 1.3
                // = 42.9%. The last-placed host, including a lone one, gets 0, and second-to-last
                // among more than two racers gets half.
                float miaozhunProb = 20;
                if(1u <= mCurMissionInfo.pItemId && 10u >= mCurMissionInfo.pItemId)
                {
                    miaozhunProb = 20;
                }
                else
                {
                    miaozhunProb = 33 * (1f + (mCurMissionInfo.pItemId) * 0.015f);
                }
                

                if (mCurRank == tempAllCnt)
                {
                    miaozhunProb = 0;
                }
                else if (tempAllCnt > 2)
                {
                    if (mCurRank == tempAllCnt - 1)
                    {
                        miaozhunProb /= 2;
                    }
                    else if (mCurRank == tempAllCnt)
                    {
                        miaozhunProb = 0;
                    }
                }
                

                    // A hit also needs 9 real seconds since the previous aim; a successful roll
                    // inside that window is dropped, not delayed.
                    if (UnityEngine.Random.Range(0.0f, 100.0f) < miaozhunProb)
                {
                    float tempTime = Time.realtimeSinceStartup;
                    if (tempTime - mLastTimeAimHost > 9f)
                    {
                        TriggerAimHost();
                        mLastTimeAimHost = tempTime;
                    }
                }
            }
            else
            {
                // Endless maps 1 to 3 use 20, 30 and 40%. A lone racer or the last of two gets 0;
                // among more than two, second-to-last gets half and last gets 0.
                float miaozhunProb = 20;

                if (LogicEndless.instance.pSelectedMapId == 1)
                {
                    miaozhunProb = 20;
                }
                else if (LogicEndless.instance.pSelectedMapId == 2)
                {
                    miaozhunProb = 30;
                }
                else if (LogicEndless.instance.pSelectedMapId == 3)
                {
                    miaozhunProb = 40;
                }
                if (tempAllCnt == 1 || (tempAllCnt == 2 && mCurRank == 2 ))
                {
                    miaozhunProb = 0;
                }
                else if (tempAllCnt > 2)
                {
                    if (mCurRank == tempAllCnt - 1)
                    {
                        miaozhunProb /= 2;
                    }
                    else if (mCurRank == tempAllCnt)
                    {
                        miaozhunProb = 0;
                    }
                }


                if (UnityEngine.Random.Range(0.0f, 100.0f) < miaozhunProb)
                {
                    float tempTime = Time.realtimeSinceStartup;
                    if (tempTime - mLastTimeAimHost > 9f)
                    {
                        TriggerAimHost();
                        mLastTimeAimHost = tempTime;
                    }
                }
            }
        }

        UpdateRaceModeCal(deltaTime);


		UpdateWeatherEffects();

        TickCombo(deltaTime);

        // The first elimination hint appears once, 5 seconds into a TaoTaiSai race.
        if (mRaceMode == ERaceMode.TaoTaiSaiMode)
        {
            if (mTaoTaiSaiFirstShowTip && mTimeEscape >= 5)
            {
                mUIPage.ShowNextTaoTai(1, 0, 0);
                mTaoTaiSaiFirstShowTip = false;
            }

        }


        if(mUIPage != null )
        {
            mUIPage.UpdateHpTipsPos(deltaTime);
        }


    }



    /// <summary>
    /// Applies the race-mode rules while racing. XianShiSai counts the deadline down and fails the
    /// mission at zero; TaoTaiSai eliminates the last racer each time the deadline runs out;
    /// DuiKangSai and JingSuSai only refresh progress bars. Progress is the distance over all laps
    /// divided by the total track length, clamped to 0..1: 1500 units into a 3-lap race of
    /// 1000-unit laps gives 0.5.
    /// </summary>
    private void UpdateRaceModeCal(float deltaTime)
    {
        if (mStartRace && !mRaceOver)
        {
            if (LogicGame.instance.pRaceMode == ERaceMode.XianShiSaiMode)
            {
                // Counts down by deltaTime; the HUD shows it every third frame and progress every
                // fifth.
                mDeadline -= deltaTime;
                if (Time.frameCount % 3 == 0 && null != mUIPage)
                {
                    mUIPage.RefreshLimitTimeUI(mDeadline);
                }
                if (Time.frameCount % 5 == 0 && null != mUIPage)
                {
                    float mPlayerProgress = 0;
                    mPlayerProgress = Mathf.Clamp01(mPlayerHost.GetDistanceFromZeroAndLaps() / (mTotalLap * CheckPoint.mDistanceOneLap));

                    mUIPage.RefreshRaceProgress(mPlayerProgress);
                }
                // Time running out is always a loss in this mode.
                if (mDeadline < 0)
                {
                    instance.mFinishGameTips = TextSystem.instance.pGameText.GetData("Mission.TaoTai.Fail.Desc");
                    FinishGame(false);

                }
            }
            else if (LogicGame.instance.pRaceMode == ERaceMode.TaoTaiSaiMode)
            {
                // The elimination round timer starts from the deadline set in
                // OnBlockOPFinishToStart (the mission deadline + 5) and resets to the plain
                // deadline after each round.
                mDeadline -= deltaTime;
                if (null != mUIPage)
                {
                    // Shows the final-seconds countdown for whole seconds 1 to 9.
                    if (1 <= (int)mDeadline && (int)mDeadline <= 9)
                    {
                        mUIPage.ShowNextTaoTai(2, (int)mDeadline, 0);
                    }

                    if (Time.frameCount % 3 == 0)
                    {

                        mUIPage.RefreshLimitTimeUI(mDeadline);
                    }

                }

                // At expiry, the last racer is eliminated. If the host is last, more than 3 racers
                // means a loss, and with 3 or fewer the host still wins with the matching finish
                // text.
                if (mDeadline < 0)
                {
                    int allCnt = 0;
                    NPC pLastOne = GetLastOne(out allCnt);
                    if (pLastOne != null)
                    {
                        if (pLastOne.pIsHost)
                        {
                            if (allCnt > 3)
                            {
                                instance.mFinishGameTips = TextSystem.instance.pGameText.GetData("Mission.TaoTai.Fail.Desc");
                                FinishGame(false);
                            }
                            else
                            {
                                if (allCnt == 3)
                                {
                                    instance.mFinishGameTips = TextSystem.instance.pGameText.GetData("Mission.TaoTai.Finish.Desc_3");
                                }
                                else
                                {
                                    instance.mFinishGameTips = TextSystem.instance.pGameText.GetData("Mission.TaoTai.Finish.Desc_2");

                                }

                                FinishGame(true);
                            }
                        }
                        else
                        {
                            // The AI is destroyed and then removed. allCnt still counts it, so
                            // allCnt == 2 means the host is now alone and wins.
                            pLastOne.DoDestroy();
                            mPlayersList.Remove(pLastOne);
                            if (allCnt == 2)
                            {
                                instance.mFinishGameTips = TextSystem.instance.pGameText.GetData("Mission.TaoTai.Finish.Desc_1");
                                FinishGame(true);
                            }
                        }
                        // mRaceOver is set inside FinishGame, so a finished race skips the reset;
                        // otherwise a new round starts with the plain mission deadline.
                        if (!mRaceOver)
                        {
                            mDeadline = mCurMissionInfo.pMissionCfg.pDeadline;
                            mUIPage.ShowNextTaoTai(3, 0, allCnt);

                        }
                    }
                }
            }
            else if (LogicGame.instance.pRaceMode == ERaceMode.DuiKangSaiMode)
            {
                // Runs every 15th frame.
                if (Time.frameCount % 15 == 0)
                {
                    float mPlayerProgress = 0;
                    float mAIProgress = 0;
                    mPlayerProgress = Mathf.Clamp01(mPlayerHost.GetDistanceFromZeroAndLaps() / (mTotalLap * CheckPoint.mDistanceOneLap));
                    // Only the first AI in the list is compared, which matches the single AI that
                    // InitAI creates for DuiKangSai.
                    for (int i = 0; i < mPlayersList.Count; i++)
                    {
                        if (mPlayersList[i].pIsAi)
                        {
                            mUIPage.RefreshDisFromMatchUI(mPlayerHost.GetDistanceFromZeroAndLaps() - mPlayersList[i].GetDistanceFromZeroAndLaps());
                            mAIProgress = Mathf.Clamp01(mPlayersList[i].GetDistanceFromZeroAndLaps() / (mTotalLap * CheckPoint.mDistanceOneLap));
                            break;
                        }
                    }

                    mUIPage.RefreshRaceProgress(mPlayerProgress, mAIProgress);
                }
            }
            else if(LogicGame.instance.pRaceMode == ERaceMode.JingSuSaiMode)
            {
                // Runs every 5th frame.
                if (Time.frameCount % 5 == 0)
                {
                    {
                        float mPlayerHostProgress = 0;//主角
                        float mPlayerAIOneProgress = 0;//AI1
                        float mPlayerAITwoProgress = 0;//AI2
                        float mPlayerAIThreeProgress = 0;//AI3
                        float mPlayerAIFourProgress = 0;//AI4
                        float mPlayerAIFiveProgress = 0;//AI5

                        mPlayerHostProgress = Mathf.Clamp01(mPlayerHost.GetDistanceFromZeroAndLaps() / (mTotalLap * CheckPoint.mDistanceOneLap));


                        // AI progress is matched by pAI_id 1 to 5; any id that is missing reports
                        // 0.
                        for (int i = 0; i < mPlayersList.Count; i++)
                        {
                            if (mPlayersList[i].pIsAi)
                            {
                                if (mPlayersList[i].pAI_id == 1)
                                {
                                    mPlayerAIOneProgress = Mathf.Clamp01(mPlayersList[i].GetDistanceFromZeroAndLaps() / (mTotalLap * CheckPoint.mDistanceOneLap));
                                }
                                else if (mPlayersList[i].pAI_id == 2)
                                {
                                    mPlayerAITwoProgress = Mathf.Clamp01(mPlayersList[i].GetDistanceFromZeroAndLaps() / (mTotalLap * CheckPoint.mDistanceOneLap));
                                }
                                else if (mPlayersList[i].pAI_id == 3)
                                {
                                    mPlayerAIThreeProgress = Mathf.Clamp01(mPlayersList[i].GetDistanceFromZeroAndLaps() / (mTotalLap * CheckPoint.mDistanceOneLap));
                                }
                                else if (mPlayersList[i].pAI_id == 4)
                                {
                                    mPlayerAIFourProgress = Mathf.Clamp01(mPlayersList[i].GetDistanceFromZeroAndLaps() / (mTotalLap * CheckPoint.mDistanceOneLap));
                                }
                                else if (mPlayersList[i].pAI_id == 5)
                                {
                                    mPlayerAIFiveProgress = Mathf.Clamp01(mPlayersList[i].GetDistanceFromZeroAndLaps() / (mTotalLap * CheckPoint.mDistanceOneLap));
                                }
                            }
                        }
                        mUIPage.RefreshRaceProgress(mPlayerHostProgress, mPlayerAIOneProgress, mPlayerAITwoProgress, mPlayerAIThreeProgress, mPlayerAIFourProgress, mPlayerAIFiveProgress);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Rank from the last CalculateRanking call, 1 for the leader.
    /// </summary>
    public int pCurRank { get { return mCurRank; } }

    public int pTotalLap {get { return mTotalLap; } set { mTotalLap = value; } } //总圈数


    GameObject mWindEffect;

    private float mLastShowPropTipsTi;

    /// <summary>
    /// True while leaf emission is on; ShowLeafEffect and StopAllEffect toggle it.
    /// </summary>
    bool mIsLeafEffectActive;

    public Transform mLeafEffectTrans;


    public bool mPause;
    /// <summary>
    /// Seconds left in the current timed phase. Show321GO, OnBlockOPFinishToStart and each
    /// elimination round set it.
    /// </summary>
    float mDeadline;

    /// <summary>
    /// Real-time stamp of the last aim, used for the 9-second spacing.
    /// </summary>
    float mLastTimeAimHost;
	private int mCurRank;

	private int mTotalLap;  //总圈数

	/// <summary>
	/// Live count of the cars made by CreatePingminChe, lowered when CheckIfDestroyPingminChe
	/// removes one.
	/// </summary>
	private int mPingminCheCnt;
	float mTimeToCreatePingminChe;
    /// <summary>
    /// Spawns an AiCar(true, null) every 4 seconds after the start, while fewer than
    /// StaticDef.PingminCheMaxCnt exist, 10 checkpoints ahead of the host. It gets a random lateral
    /// offset of up to ±9 and a top speed of 28 to 33, and its engine starts at once.
    /// </summary>
    public void CreatePingminChe(float deltaTime)
    {
        if (mPlayerHost == null)
        {
            return;
        }
        // The timer starts at 0 and runs negative before the start, so the first spawn comes on
        // the first frame with mStartRace set.
        mTimeToCreatePingminChe -= deltaTime;


        if (mStartRace && mPingminCheCnt < StaticDef.PingminCheMaxCnt && mTimeToCreatePingminChe < 0)
        {
            // Reset before the spawn; the cap check above still limits the total.
            mTimeToCreatePingminChe = 4;
            NPC pingminChe = new AiCar(true, null);

            mPlayersList.Add(pingminChe);
            CheckPoint nextCP = mPlayerHost.GetNextCP(10);
            pingminChe.pCurCPId = nextCP.mId;
            // A checkpoint id not above the host's is treated as lying on the next lap, so ranking
            // places the spawn ahead of the host.
            if (pingminChe.pCurCPId > mPlayerHost.pCurCPId)
            {
                pingminChe.pCurLap = mPlayerHost.pCurLap;
            }
            else
            {
                pingminChe.pCurLap = mPlayerHost.pCurLap + 1;
            }
            pingminChe.mAiCPOffset = UnityEngine.Random.Range(-9f, 9f);

            // Placed one up-vector above the checkpoint and offset sideways along its right
            // vector.
            pingminChe.mMainGO.transform.position = nextCP.GetPoint() + nextCP.GetUpDir() + nextCP.GetRightDir() * pingminChe.mAiCPOffset;
            pingminChe.mMainGO.transform.forward = nextCP.GetDirection();
            pingminChe.mMoveDirection = pingminChe.mBodyTransform.forward;

            // Float Range includes both bounds.
            pingminChe.mMaxSpeed = UnityEngine.Random.Range(28f, 33f);
            pingminChe.StartEngineNow();

            mPingminCheCnt++;
        }
    }

    /// <summary>
    /// Changes the static cap that every session shares, never going below 0; lowering it does not
    /// remove cars that already exist.
    /// </summary>
    public void ChangePmcMaxCnt(bool add)
    {
        if (add)
        {
            StaticDef.PingminCheMaxCnt++;
        }
        else
        {
            StaticDef.PingminCheMaxCnt--;
            if(StaticDef.PingminCheMaxCnt < 0)
            {
                StaticDef.PingminCheMaxCnt = 0;
            }
        }
    }

    /// <summary>
    /// Removes a spawned car that has stayed behind the host (an earlier lap, or the same lap at a
    /// lower checkpoint) for more than 3 seconds of accumulated deltaTime; the timer resets as soon
    /// as it is no longer behind. forceDestroy removes it at once. Returns true when the car is
    /// destroyed, and by then it is already out of mPlayersList.
    /// </summary>
    public bool CheckIfDestroyPingminChe(NPC pingminChe, float deltaTime, bool forceDestroy = false)
    {
        if (pingminChe.pCurLap < mPlayerHost.pCurLap ||
            (pingminChe.pCurLap == mPlayerHost.pCurLap && pingminChe.pCurCPId < mPlayerHost.pCurCPId) ||
            forceDestroy)
        {
            // Example: 0.5 seconds per call behind the host destroys the car on the 7th call, at
            // 3.5 seconds.
            pingminChe.mDelayDestroyPingminChe += deltaTime;
            if (pingminChe.mDelayDestroyPingminChe > 3f || forceDestroy)
            {
                mPlayersList.Remove(pingminChe);

                pingminChe.StopEngineNow();
                pingminChe.StopDriftNow();
                pingminChe.StopSpeedUpNow();
                pingminChe.DoDestroy();
                mPingminCheCnt--;

                return true;
            }
        }
        else
        {
            pingminChe.mDelayDestroyPingminChe = 0;
        }
        return false;
    }


    /// <summary>
    /// Only forceDestroy removes an AI, and then at once, because the inner check also passes on
    /// forceDestroy; without it the delay timer is reset. No counter changes, unlike the
    /// spawned-car version.
    /// </summary>
    public bool CheckIfDestroyAIChe(NPC aiChe, float deltaTime, bool forceDestroy = false)
    {

        if (forceDestroy)
        {
            aiChe.mDelayDestroyAiChe += deltaTime;
            if (aiChe.mDelayDestroyAiChe > 3f || forceDestroy)
            {
                mPlayersList.Remove(aiChe);

                aiChe.StopEngineNow();
                aiChe.StopDriftNow();
                aiChe.StopSpeedUpNow();
                aiChe.DoDestroy();

                return true;
            }
        }
        else
        {
            aiChe.mDelayDestroyAiChe = 0;
        }
        return false;
    }
	
	public void DoFixedUpdate(float deltaTime)
    {
        for (int i = 0; i < mPlayersList.Count; ++i)
        {
            mPlayersList[i].DoFixedUpdate(deltaTime);
        }
    }
	
	/// <summary>
	/// Ends the session. It stops the race and the combo, destroys every roster entry and empties
	/// the list, destroys the wind and leaf effects, drops the host, and clears the object cache
	/// and the race camera. mUIPage is left as it is; RestartGame hides it first.
	/// </summary>
	public void DoDestroy()
    {
        mStartRace = false;
        mTimeEscape = 0;
        StopComboNow();
        for (int i = 0; i < mPlayersList.Count; ++i)
        {
            mPlayersList[i].DoDestroy();
        }
        mPlayersList.Clear();

        if (mWindEffect != null)
        {
            UnityEngine.GameObject.Destroy(mWindEffect);
            mWindEffect = null;
        }
        if (mLeafEffectTrans != null)
        {
            UnityEngine.GameObject.Destroy(mLeafEffectTrans.gameObject);
            mLeafEffectTrans = null;
        }

        // Later host-null checks in DoUpdate, CreatePingminChe and UpdateWeatherEffects rely on
        // this.
        mPlayerHost = null;

        LogicGOCache.instance.DoDestroy(false);

        CameraMgr.instance.DoDestroyRace();
    }

    /// <summary>
    /// Finds the host or AI racer furthest behind, comparing lap, then checkpoint id, then
    /// GetDistanceFromZero. The scan runs from the end and replaces only on strictly behind, so
    /// ties go to the entry later in the list. allCnt returns the number of host and AI entries,
    /// and the result is null when there are none.
    /// </summary>
    public NPC GetLastOne(out int allCnt)
    {
        NPC lastOne = null;
        List<NPC> racers = new List<NPC>();
        for (int i = 0; i < mPlayersList.Count; ++i)
        {
            if (mPlayersList[i].pIsHost || mPlayersList[i].pIsAi)
            {
                racers.Add(mPlayersList[i]);
            }
        }
        allCnt = racers.Count;

        for (int i = racers.Count - 1; i >= 0; --i)
        {
            if (lastOne == null)
            {
                lastOne = racers[i];
            }
            else
            {
                bool isBehind = false;
                if (lastOne.pCurLap > racers[i].pCurLap)
                {
                    isBehind = true;
                }
                else if (lastOne.pCurLap == racers[i].pCurLap)
                {
                    if (lastOne.pCurCPId > racers[i].pCurCPId)
                    {
                        isBehind = true;
                    }
                    else if (lastOne.pCurCPId == racers[i].pCurCPId && lastOne.GetDistanceFromZero() > racers[i].GetDistanceFromZero())
                    {
                        isBehind = true;
                    }
                }

                if (isBehind)
                {
                    lastOne = racers[i];
                }
            }
            racers.RemoveAt(i);
        }
        return lastOne;
    }

    /// <summary>
    /// Ranks player, or the host by default, among the host and AI entries. allCnt starts at 1 for
    /// the target, and pos drops by one for each racer the target is strictly ahead of; adding
    /// allCnt then gives the rank. Example: 6 racers with the target ahead of 3 gives −3 + 6 = 3rd.
    /// Ties count against the target.
    /// </summary>
    public void CalculateRanking(out int pos, out int allCnt, NPC player = null)
    {
        NPC target = player == null ? mPlayerHost : player;
        NPC other = null;
        pos = 0;
        allCnt = 1;
        for (int i = 0; i < mPlayersList.Count; ++i)
        {
            other = mPlayersList[i];
            // The target is skipped by mInsId, not by reference.
            if (other.mInsId == target.mInsId)
            {
                continue;
            }

            if (other.pIsAi || other.pIsHost)
            {
                allCnt++;
                if (target.pCurLap > other.pCurLap)
                {
                    pos--;
                }
                else if (target.pCurLap == other.pCurLap)
                {
                    if (target.pCurCPId > other.pCurCPId)
                    {
                        pos--;
                    }
                    else if (target.pCurCPId == other.pCurCPId && target.GetDistanceFromZero() > other.GetDistanceFromZero())
                    {
                        pos--;
                    }
                }
            }
        }
        pos += allCnt;
    }

    /// <summary>
    /// Stops emission but keeps the leaf object so ShowLeafEffect can reuse it.
    /// </summary>
    public void StopAllEffect()
    {
        if (mIsLeafEffectActive && mLeafEffectTrans != null)
        {
            mIsLeafEffectActive = false;
            mLeafEffectTrans.GetComponent<ParticleEmitter>().emit = false;
        }
    }
    /// <summary>
    /// Creates the leaf effect the first time; later calls re-enable emission on the same object.
    /// </summary>
    public void ShowLeafEffect()
    {
        if (mIsLeafEffectActive)
        {
            return;
        }
        mIsLeafEffectActive = true;
        if (mLeafEffectTrans == null)
        {
            GameObject tempLeafPrefab = GameObject.Instantiate(Resources.Load("Effect/Zone/Leaf")) as GameObject;
            mLeafEffectTrans = tempLeafPrefab.transform;
        }
        else
        {
            mLeafEffectTrans.GetComponent<ParticleEmitter>().emit = true;
        }
    }

    /// <summary>
    /// Keeps the leaf effect 9 units ahead of the host and 3 above it each frame.
    /// </summary>
    public void UpdateWeatherEffects()
    {
        if (mPlayerHost == null)
        {
            return;
        }
        if (mLeafEffectTrans != null)
        {
            mLeafEffectTrans.position = mPlayerHost.mRigidbodyTransform.position + mPlayerHost.mRigidbodyTransform.forward * 9 + (Vector3.up * 3);
        }
    }




    /// <summary>
    /// Host actions are ignored while paused. Each one that runs also adds endless points: 20 for a
    /// speed-up, 8 for a jump, 10 for invisibility and 15 for invincibility.
    /// </summary>
    public void TriggerSpeedUp()
    {
        if (mPause)
        {
            return;
        }
        if (mPlayerHost != null)
        {
            mPlayerHost.TriggerSpeedUpN2o();
        }

        if (mPlayerHost.pIsHost)
        {
            instance.SetEndlessScore(20);
        }

    }
    /// <summary>
    /// Jumps with a fixed strength of 11.2 and adds 8 endless points.
    /// </summary>
    public void TriggerJump()
    {
        if (mPause)
        {
            return;
        }
        if (mPlayerHost != null)
        {
            mPlayerHost.TriggerJump(11.2f);
        }
        if (mPlayerHost.pIsHost)
        {
            instance.SetEndlessScore(8);
        }
    }

    /// <summary>
    /// Invisibility lasts t seconds, 8 by default.
    /// </summary>
    public void TriggerInvisible(float t=8)
    {
        if (mPause)
        {
            return;
        }
        if (mPlayerHost != null)
        {
            mPlayerHost.TriggerInvisible(t);
        }
        if (mPlayerHost.pIsHost)
        {
            instance.SetEndlessScore(10);
        }
    }
    /// <summary>
    /// Adds 15 endless points.
    /// </summary>
    public void TriggerInvincible()
    {
        if (mPause)
        {
            return;
        }
        if (mPlayerHost != null)
        {
            mPlayerHost.TriggerInvincible();
        }

        if (mPlayerHost.pIsHost)
        {
            instance.SetEndlessScore(15);
        }
    }
    /// <summary>
    /// These two add no endless points, unlike the item triggers above.
    /// </summary>
    public void TriggerMafengwo()
    {
        if (mPause)
        {
            return;
        }
        if (mPlayerHost != null)
        {
            mPlayerHost.TriggerMafengwo();
        }
    }

    /// <summary>
    /// ifMafengwo sets only the first argument; −1 is passed as the second in both cases.
    /// </summary>
    public void TriggerLoseControl(bool ifMafengwo = false)
    {
        if (mPause)
        {
            return;
        }
        if (mPlayerHost != null)
        {
            if (ifMafengwo)
            {
                mPlayerHost.TriggerLoseControl(true,-1);
            }
            else
            {
                mPlayerHost.TriggerLoseControl(false, -1);
            }
        }
    }

    /// <summary>
    /// Marks the host as aimed at, and after a 3-second countdown OnBlockOPFinishToHitHost hits it.
    /// Nothing happens while paused, without a host, or once the host has stopped racing. The
    /// marker is parented to the host body under the name BeiMiaoZhun, which StopPlayerAimEffectNow
    /// looks up, and is destroyed when the countdown ends.
    /// </summary>
    public void TriggerAimHost()
    {
        if (mPause)
        {
            return;
        }
        if (mPlayerHost == null)
        {
            return;
        }

        if (mPlayerHost.mStopRace)
        {
            return;
        }

        // The same value drives the hit delay and the marker lifetime, so both end together.
        float counterTime = 3f;
        MainObj.instance.InvokeCountDown(counterTime, OnBlockOPFinishToHitHost);

		GameObject MiaozhunPrefab = GameObject.Instantiate(Resources.Load("Effect/BeiMiaoZhun")) as GameObject;
		MiaozhunPrefab.name = "BeiMiaoZhun";
		// SetParent with false keeps the local offset set next, so the marker sits at a fixed spot
		// on the body.
		MiaozhunPrefab.transform.SetParent(mPlayerHost.mBodyTransform, false);
		MiaozhunPrefab.transform.localPosition = new Vector3(-0.02f, 0.94f, -2.32f);

		GameObject.Destroy(MiaozhunPrefab, counterTime);

		AudioSystem.instance.pSound.PlayGameSound("Warn_BeAimed");
        mUIPage.PlayHudunBtnTipAnim();
    }

    /// <summary>
    /// The hit applies to whatever mPlayerHost is at that moment, even after a swap. The hit sound
    /// is skipped while invincible, but TriggerLoseControl(true) is called either way and itself
    /// does nothing if the game is paused.
    /// </summary>
    void OnBlockOPFinishToHitHost(object userData)
    {
        if (mPlayerHost != null && !mPlayerHost.mStopRace)
        {
            mUIPage.StopHudunBtnTipAnim();
            if (!mPlayerHost.mIsInvincible)
            {
                AudioSystem.instance.pSound.PlayGameSound("Destroy");
            }
            TriggerLoseControl(true);
        }
    }

    /// <summary>
    /// Hides the marker rather than destroying it; its timed destroy still removes it. Find returns
    /// only the first child with that name.
    /// </summary>
    void StopPlayerAimEffectNow()
    {
        if (mPlayerHost == null)
        {
            return;
        }

        Transform MiaozhunPrefab = mPlayerHost.mBodyTransform.Find("BeiMiaoZhun");
        if (MiaozhunPrefab == null)
        {
            return;
        }
        MiaozhunPrefab.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pausing sets Time.timeScale to 0, which freezes scaled time globally. Real-time checks such
    /// as the swap cooldowns and the aim spacing keep advancing.
    /// </summary>
    public void PauseGame(bool pause)
    {
        mPause = pause;
        if (mPause)
        {
            Time.timeScale = 0;
            CameraMgr.instance.SetStopShake(true);
        }
        else
        {
            Time.timeScale = 1;
            CameraMgr.instance.SetStopShake(false);
        }
    }

    public static int GetCtrMode()
    {
        return mCtrMode;
    }

    /// <summary>
    /// The host's checkpoint id, or 0 when no host is in the roster.
    /// </summary>
    public int GetCurCPId()
    {
        for (int i = 0; i < mPlayersList.Count; ++i)
        {
            if (mPlayersList[i].pIsHost)
            {
                return mPlayersList[i].pCurCPId;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the checkpoint idxBack places before the last one, wrapping to the end when it
    /// passes the start. With 100 checkpoints, idxBack 2 gives index 97; with 3 checkpoints,
    /// idxBack 4 gives index 1. Returns null for an empty list.
    /// </summary>
    public CheckPoint GetFinalCheckPoint(int idxBack = 0)
    {
        if (mCheckPointList.Count > 0)
        {
            int idx = mCheckPointList.Count - 1;
            while(idxBack > 0)
            {
                idx--;
                idxBack--;
                if(idx < 0)
                {
                    idx = mCheckPointList.Count - 1;
                }
            }
            return mCheckPointList[idx];
        }
        return null;
    }

    public static void SetCtrMode(int mode)
    {
        mCtrMode = mode;
    }

	/// <summary>
	/// Shows the forward or backward direction flags for the mission's direction. In backward
	/// scenes it also mirrors the ZhiShiUVx and ZhiShiUVy textures on x or y and turns ZhiShiZhuan
	/// objects 180° about up.
	/// </summary>
	public void InitOtherSceneObjs()
	{
		bool IfBackwardScene = instance.pCurMissionInfo.pMissionCfg.pIsBackwardScene;

		GameObject[] TiaotaiZhengFlagList = GameObject.FindGameObjectsWithTag("TiaotaiZhengFlag");
		foreach (GameObject go in TiaotaiZhengFlagList)
		{
			go.SetActive(IfBackwardScene ? false : true);
		}

		GameObject[] TiaotaiFanFlagList = GameObject.FindGameObjectsWithTag("TiaotaiFanFlag");
		foreach (GameObject go in TiaotaiFanFlagList)
		{
			go.SetActive(IfBackwardScene ? true : false);
		}


		if (IfBackwardScene)
		{
			Material material = null;

			GameObject[] ZhiShiUVxList = GameObject.FindGameObjectsWithTag("ZhiShiUVx");
			foreach (GameObject go in ZhiShiUVxList)
			{
				// Renderer.material returns a per-object instance, so the flip leaves the shared
				// material alone; running this twice on the same scene would flip the textures
				// back.
				material = go.GetComponent<MeshRenderer>().material;
				Vector2 textureScale = material.GetTextureScale("_MainTex");
				textureScale.x *= -1;
				material.SetTextureScale("_MainTex", textureScale);
			}

			GameObject[] ZhiShiUVyList = GameObject.FindGameObjectsWithTag("ZhiShiUVy");
			foreach (GameObject go in ZhiShiUVyList)
			{
				material = go.GetComponent<MeshRenderer>().material;
				Vector2 textureScale = material.GetTextureScale("_MainTex");
				textureScale.y *= -1;
				material.SetTextureScale("_MainTex", textureScale);
			}

			GameObject[] ZhiShiZhuanList = GameObject.FindGameObjectsWithTag("ZhiShiZhuan");
			foreach (GameObject go in ZhiShiZhuanList)
			{
				// Rotates in local space about up, so the object reverses its facing.
				go.transform.Rotate(Vector3.up, 180f);
			}
		}
	}


	/// <summary>
	/// Assigns physics materials by object name: Ground001 gets road and Ground002 and Ground003
	/// get water, and all three move to the ground layer. Hulan gets its own material but keeps its
	/// layer. Missing objects are skipped, and each one found must carry a MeshCollider.
	/// </summary>
	public void SetPhyGroundAndHulan()
	{
		GameObject Ground001 = GameObject.Find("Ground001");
		if (Ground001 != null)
		{
			Ground001.GetComponent<MeshCollider> ().material = Resources.Load<PhysicMaterial> ("PhyMaterials/Road");
			Ground001.layer = LayerMask.NameToLayer("ground");
		}

		GameObject Ground002 = GameObject.Find("Ground002");
		if (Ground002 != null)
		{
			Ground002.GetComponent<MeshCollider> ().material = Resources.Load<PhysicMaterial> ("PhyMaterials/Water");
			Ground002.layer = LayerMask.NameToLayer("ground");
		}

		GameObject Ground003 = GameObject.Find("Ground003");
		if (Ground003 != null)
		{
			Ground003.GetComponent<MeshCollider> ().material = Resources.Load<PhysicMaterial> ("PhyMaterials/Water");
			Ground003.layer = LayerMask.NameToLayer("ground");
		}



		GameObject Hulan = GameObject.Find("Hulan");
		if (Hulan != null)
		{
			Hulan.GetComponent<MeshCollider> ().material = Resources.Load<PhysicMaterial> ("PhyMaterials/Hulan");
		}
	}

    /// <summary>
    /// Instantiates the checkpoint prefab, turns its children into CheckPoint records with
    /// cumulative distances, scatters pickups along the track and then destroys the prefab. The
    /// prefab needs at least one child, since the first and last checkpoints are read after the
    /// loop.
    /// </summary>
    public void ReadCheckPointList()
    {
        GameObject tempCPPrefab = GameObject.Instantiate(Resources.Load(mCPPrefabPath)) as GameObject;

        Transform tempCPTransform = tempCPPrefab.transform;
        tempCPTransform.position = Vector3.zero;
        tempCPTransform.forward = Vector3.forward;

        pCurMapCheckPoint = tempCPTransform.childCount;
        Transform childCPTransform;
        CheckPoint lastCP = null;
        mCheckPointList.Clear();

        CheckPoint firstCheckPoint = null;
        int idx = 0;
        // Reset before the loop and set after it, once the closing segment is known.
        CheckPoint.mDistanceOneLap = 0;

        int rdSpawn = 0;
        int randomOffset = 0;

		bool IfBackwardScene = instance.pCurMissionInfo.pMissionCfg.pIsBackwardScene;

        for (int i = 0; i < tempCPTransform.childCount; ++i)
        {

			int cpSeq = i;
			// In backward scenes child 0 stays first and the rest are read in reverse: with 5
			// children the order is 0, 4, 3, 2, 1.
			if (IfBackwardScene)
			{
				if (cpSeq != 0)
				{
					cpSeq = tempCPTransform.childCount - cpSeq;
				}
			}

			childCPTransform = tempCPTransform.GetChild(cpSeq);


			// Each backward checkpoint is turned 180° so that its direction follows the reversed
			// order.
			if (IfBackwardScene)
				childCPTransform.rotation = childCPTransform.rotation * Quaternion.Euler(0f, 180f, 0f);


            CheckPoint tempCheckPoint = new CheckPoint();

            #region checkPoint

            // idx rises once per child, so mId equals i and the list index.
            tempCheckPoint.mId = idx;
            tempCheckPoint.mPoint = childCPTransform.position;
            tempCheckPoint.mRotation = childCPTransform.rotation;
            mCheckPointList.Add(tempCheckPoint);
            if (firstCheckPoint == null)
            {
                firstCheckPoint = tempCheckPoint;
            }
            if (lastCP != null)
            {
                // Cumulative distance from the first checkpoint; the first one keeps the
                // CheckPoint default.
                tempCheckPoint.mDistanceToZero = lastCP.mDistanceToZero +
                    Vector3.Distance(tempCheckPoint.mPoint, lastCP.mPoint);
            }
            lastCP = tempCheckPoint;

            #endregion

            // Every 40 checkpoints, starting at 10 (10, 50, 90 …), one pickup of four kinds is
            // placed. Integer Range gives kinds 1 to 4 and lane steps −2 to 2. Coins, crystals and
            // FengMi sit 6 units per lane step to the side, and fragments 3.
            if (i % 40 == 10)
            {
                // Inside the last 18 checkpoints, no pickup is placed.
                if (i >= tempCPTransform.childCount - 18)
                {
                    rdSpawn = 0;
                }
                else
                {
                    rdSpawn = UnityEngine.Random.Range(1, 5);
                    randomOffset = UnityEngine.Random.Range(-2, 3);
                }

                if (rdSpawn == 1)
                {
                    GameObject coinPrefab = GameObject.Instantiate(Resources.Load("Effect/SceneObject/Coin/Coin")) as GameObject;
                    coinPrefab.transform.position = tempCheckPoint.mPoint + tempCheckPoint.GetUpDir() * 0.5f
                        + tempCheckPoint.GetLeftDir() * randomOffset * 6;
                    coinPrefab.transform.forward = tempCheckPoint.GetDirection();
                    coinPrefab.tag = "Coin";

                    GameObject coinEffecPrefab = GameObject.Instantiate(Resources.Load("Effect/SceneObject/Coin/PropEffect")) as GameObject;
                    coinEffecPrefab.transform.SetParent(coinPrefab.transform);
                    coinEffecPrefab.transform.localPosition = Vector3.zero;


                }
                else if (rdSpawn == 2)
                {
                    GameObject chaonengshuijingPrefab =
                        GameObject.Instantiate(Resources.Load("Effect/SceneObject/Coin/chaonengshuijing")) as GameObject;
                    chaonengshuijingPrefab.transform.position = tempCheckPoint.mPoint + tempCheckPoint.GetUpDir() * 0.5f
                        + tempCheckPoint.GetLeftDir() * randomOffset * 6;
                    chaonengshuijingPrefab.transform.forward = tempCheckPoint.GetDirection();
                    chaonengshuijingPrefab.tag = "ShuiJing";

                    GameObject coinEffecPrefab = GameObject.Instantiate(Resources.Load("Effect/SceneObject/Coin/PropEffect")) as GameObject;
                    coinEffecPrefab.transform.SetParent(chaonengshuijingPrefab.transform);
                    coinEffecPrefab.transform.localPosition = Vector3.zero;

                }
                else if (rdSpawn == 3)
                {
                    GameObject FengMiPrefab = GameObject.Instantiate(Resources.Load("Effect/SceneObject/Coin/FengMi")) as GameObject;
                    FengMiPrefab.transform.position = tempCheckPoint.mPoint + tempCheckPoint.GetUpDir() * 0.5f
                        + tempCheckPoint.GetLeftDir() * randomOffset * 6;
                    FengMiPrefab.transform.forward = tempCheckPoint.GetDirection();
                    FengMiPrefab.tag = "FengMi";

                    GameObject coinEffecPrefab = GameObject.Instantiate(Resources.Load("Effect/SceneObject/Coin/PropEffect")) as GameObject;
                    coinEffecPrefab.transform.SetParent(FengMiPrefab.transform);
                    coinEffecPrefab.transform.localPosition = Vector3.zero;
                }
                else if (rdSpawn == 4)
                {
                    GameObject suipianPrefab =
                        GameObject.Instantiate(Resources.Load("Effect/SceneObject/Coin/suipian")) as GameObject;
                    suipianPrefab.transform.position = tempCheckPoint.mPoint + tempCheckPoint.GetUpDir() * 0.5f
                        + tempCheckPoint.GetLeftDir() * randomOffset * 3;
                    suipianPrefab.transform.forward = tempCheckPoint.GetDirection();
                    suipianPrefab.tag = "SuiPian";

                    GameObject coinEffecPrefab = GameObject.Instantiate(Resources.Load("Effect/SceneObject/Coin/PropEffect")) as GameObject;
                    coinEffecPrefab.transform.SetParent(suipianPrefab.transform);
                    coinEffecPrefab.transform.localPosition = Vector3.zero;
                }

            }
            // Chests go every 80 checkpoints from 80, and prop boxes at 23, 63, 103 and so on.
            // Both stop 30 checkpoints before the end and need pShowLuckyChest.
            if (i % 80 == 0 && i != 0 && i < tempCPTransform.childCount - 30 && LogicSwitch.instance.pShowLuckyChest)
            {
                GameObject BaoxiangPrefab = GameObject.Instantiate(Resources.Load("Effect/SceneObject/Coin/Baoxiang")) as GameObject;
                BaoxiangPrefab.transform.position = tempCheckPoint.mPoint + tempCheckPoint.GetUpDir() * 0.5f;
                BaoxiangPrefab.transform.forward = tempCheckPoint.GetDirection();
                BaoxiangPrefab.tag = "Chest";

                GameObject coinEffecPrefab = GameObject.Instantiate(Resources.Load("Effect/SceneObject/Coin/PropEffect")) as GameObject;
                coinEffecPrefab.transform.SetParent(BaoxiangPrefab.transform);
                coinEffecPrefab.transform.localPosition = Vector3.zero;
            }


            ++idx;
            // Prop boxes sit 2.5 up with a lateral offset of −8 to 8 in steps of 4.
            if (LogicSwitch.instance.pShowLuckyChest && i % 40 == 23 && i < tempCPTransform.childCount - 30)
            {
                GameObject PropBoxPrefab = GameObject.Instantiate(Resources.Load("Effect/PropBox")) as GameObject;
                PropBoxPrefab.transform.position = tempCheckPoint.mPoint + tempCheckPoint.GetUpDir() * 2.5f
                    + tempCheckPoint.GetLeftDir() * UnityEngine.Random.Range(-2, 3) * 4;
                PropBoxPrefab.transform.forward = tempCheckPoint.GetDirection();
                PropBoxPrefab.tag = "PropBox";

                GameObject PropBoxEffecPrefab = GameObject.Instantiate(Resources.Load("Effect/SceneObject/Coin/PropBoxEffect")) as GameObject;
                PropBoxEffecPrefab.transform.SetParent(PropBoxPrefab.transform);
                PropBoxEffecPrefab.transform.localPosition = new Vector3(0, -0.8f, 0);

            }


        }
        // Lap length adds the segment from the last checkpoint back to the first: points at 0, 10
        // and 20 along a line give 20 + 20 = 40.
        CheckPoint.mDistanceOneLap = lastCP.mDistanceToZero + Vector3.Distance(firstCheckPoint.mPoint, lastCP.mPoint);

        // The CheckPoint records keep only copied positions and rotations, so the prefab can be
        // destroyed right away.
        GameObject.DestroyImmediate(tempCPPrefab);
    }



    /// <summary>
    /// Ignored outside a running race. The first action starts a combo at count 0 and shows its
    /// name, and each later action within COMBO_TIME adds 1 and resets the timer. Example: pickups
    /// at 0 s and 1 s give a count of 1, and TickCombo ends the combo at 4 s.
    /// </summary>
    public void RunComboAction(EComboAction act)
    {
        if (!mStartRace || mRaceOver)
        {
            return;
        }

        if (mIsBeginCombo)
        {
            mCount.pValue++;
            mComboElapseTime = 0;
            NotifyComboAdd(act);
        }
        else
        {
            mIsBeginCombo = true;

            mCount.pValue = 0;
            mComboElapseTime = 0;
            NotifyComboBegin(act);
        }


    }

    /// <summary>
    /// Resets the counters, then hides the combo page.
    /// </summary>
    public void StopComboNow()
    {
        StopAndResetCombo();
        NotifyComboEnd();
    }

    // 返回当前连击数
    public uint GetComboCount()
    {
        // Reading the count also records the highest count seen in mMaxComboCnt.
        if(mMaxComboCnt < mCount.pValue)
        {
            mMaxComboCnt = mCount.pValue;
        }
        return mCount.pValue;
    }

    /// <summary>
    /// Resets the state without touching the UI; StopComboNow adds the hide.
    /// </summary>
    public void StopAndResetCombo()
    {
        mIsBeginCombo = false;

        mCount.pValue = 0;
        mComboElapseTime = 0;
    }

    /// <summary>
    /// Ends the combo once COMBO_TIME seconds of deltaTime pass without RunComboAction resetting
    /// the timer.
    /// </summary>
    public void TickCombo(float deltaTime)
    {
        if (!mStartRace)
        {
            return;
        }
        if (!mIsBeginCombo)
        {
            return;
        }

        mComboElapseTime += deltaTime;

        if (mComboElapseTime >= COMBO_TIME)
        {
            StopComboNow();
        }
    }



	/// <summary>
	/// Actions not listed get an empty name.
	/// </summary>
	private string GetComboNameString(EComboAction act)
	{
        switch (act)
        {
            case EComboAction.Drift:       return TextSystem.instance.pGameText.GetData("Combo.Drift.Desc");
            case EComboAction.NoCollide:   return TextSystem.instance.pGameText.GetData("Combo.NoCollide.Desc");
            case EComboAction.OverOther:   return TextSystem.instance.pGameText.GetData("Combo.OverOther.Desc");
            case EComboAction.PassOther:   return TextSystem.instance.pGameText.GetData("Combo.PassOther.Desc");
            case EComboAction.PickItem:    return TextSystem.instance.pGameText.GetData("Combo.PickItem.Desc");
            case EComboAction.UseNo2:      return TextSystem.instance.pGameText.GetData("Combo.UseNo2.Desc");
            case EComboAction.UseYinShen:  return TextSystem.instance.pGameText.GetData("Combo.UseYinShen.Desc");
            case EComboAction.UseMaFengWo: return TextSystem.instance.pGameText.GetData("Combo.UseMaFengWo.Desc");
            case EComboAction.UseHuDun:    return TextSystem.instance.pGameText.GetData("Combo.UseHuDun.Desc");
        }
        return string.Empty;
	}

    /// <summary>
    /// Creates the combo page if needed, so the first action always has a page to show on.
    /// </summary>
    private void NotifyComboBegin(EComboAction act)
    {
		if (mShowToUI)
		{
			UIPCombo comboUI = UIPageSystem.instance.CreateAndGetUIPage<UIPCombo>();
			if (comboUI != null)
			{
				comboUI.ShowAction(GetComboNameString(act));
			}
		}
    }

    private void NotifyComboAdd(EComboAction act)
    {
		if (mShowToUI)
		{
			UIPCombo comboUI = UIPageSystem.instance.CreateAndGetUIPage<UIPCombo>();
			if (comboUI != null)
			{
				comboUI.ShowCombo(GetComboNameString(act), GetComboCount());
			}
		}
    }

	private uint mMaxComboCnt;
    /// <summary>
    /// Uses GetUIPage, unlike the begin and add paths, so ending a combo never creates the page
    /// just to hide it.
    /// </summary>
    private void NotifyComboEnd()
    {
		if (mShowToUI)
		{
			UIPCombo comboUI = UIPageSystem.instance.GetUIPage<UIPCombo>();
			if (comboUI != null)
			{
				comboUI.Hide();
			}
		}
    }

    /// <summary>
    /// Combo state shared by RunComboAction, TickCombo and StopAndResetCombo.
    /// </summary>
    protected bool mIsBeginCombo = false;
    protected float mComboElapseTime = 0f;
	/// <summary>
	/// Combo count, held in the CGUnity.SE.UInt32 type and read and written through pValue.
	/// </summary>
	protected CGUnity.SE.UInt32 mCount = new CGUnity.SE.UInt32(0);
	/// <summary>
	/// When false, combos are still counted but never shown.
	/// </summary>
	protected bool mShowToUI = true;
}
