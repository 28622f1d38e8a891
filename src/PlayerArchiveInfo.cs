/*
 * Holds plain get/set properties over private fields, with no logic of their own. PlayerArchiveMgr
 * reads each one from a PlayerPrefs key named "Archive." plus the property name without its
 * leading p. It writes them all back from memory whenever it writes the archive. It writes the
 * three current ids only when it creates an archive, so later writes do not save a value set
 * afterwards. In InitTaskArchiveDict, the date of pTiDateSnap decides when a new day of daily
 * tasks begins.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The player's own values: current gun, character and pet, flags, counters, settings, endless
/// maps and the diamond count. PlayerArchiveMgr loads and saves it.
/// </summary>
public class PlayerArchiveInfo
{
    /// <summary>
    /// A new archive starts with gun 30001, character 20001 and pet 40001, and each is also owned
    /// as an item record with count 1.
    /// </summary>
    public uint pCurGunId { get { return mCurGunId; } set { mCurGunId = value; } }
    private uint mCurGunId;
    public uint pCurCharacterId { get { return mCurCharacterId; } set { mCurCharacterId = value; } }
    private uint mCurCharacterId;
    public uint pCurPetId { get { return mCurPetId; } set { mCurPetId = value; } }
    private uint mCurPetId;

    /// <summary>
    /// Kept here rather than as an item record; UpdateDiamond refuses any change that would take it
    /// below zero.
    /// </summary>
    public uint pDiamond { get { return mDiamond; } set { mDiamond = value; } }
    private uint mDiamond;

    /// <summary>
    /// Loaded as true for any nonzero int; a new archive starts with pIsFirstInGame true and
    /// pIsFirstGunProbation false.
    /// </summary>
    public bool pIsFirstGunProbation { get { return mIsFirstGunProbation; } set { mIsFirstGunProbation = value; } }
    private bool mIsFirstGunProbation;
    public bool pIsFirstInGame { get { return mIsFirstInGame; } set { mIsFirstInGame = value; } }
    private bool mIsFirstInGame;
    /// <summary>
    /// Saved in round-trip form, so its Kind comes back on load; a new archive sets it to
    /// DateTime.Now.
    /// </summary>
    public DateTime pTiDateSnap { get { return mTiDateSnap; } set { mTiDateSnap = value; } }
    private DateTime mTiDateSnap;

    /// <summary>
    /// These counters are zero in a new archive and are stored as ints, each cast back to uint on
    /// load.
    /// </summary>
    public uint pEndlessPlayAccCnt { get { return mEndlessPlayAccCnt; } set { mEndlessPlayAccCnt = value; } }
    private uint mEndlessPlayAccCnt;
    public uint pMissionPlayAccCnt { get { return mMissionPlayAccCnt; } set { mMissionPlayAccCnt = value; } }
    private uint mMissionPlayAccCnt;
    public uint pMissionWinAccCnt { get { return mMissionWinAccCnt; } set { mMissionWinAccCnt = value; } }
    private uint mMissionWinAccCnt;
    public uint pMissionPlaySecAccCnt { get { return mMissionPlaySecAccCnt; } set { mMissionPlaySecAccCnt = value; } }
    private uint mMissionPlaySecAccCnt;
    public uint pEndlessPlaySecAccCnt { get { return mEndlessPlaySecAccCnt; } set { mEndlessPlaySecAccCnt = value; } }
    private uint mEndlessPlaySecAccCnt;

    /// <summary>
    /// 0: tilt steering, 1: touch steering.
    /// </summary>
    public int pCtrlModeVal { get { return mCtrlModeVal; } set { mCtrlModeVal = value; } }
    /// <summary>
    /// Zero in a new archive, and also when the key is missing on load.
    /// </summary>
    private int mCtrlModeVal;
    /// <summary>
    /// Race modes whose tip has been shown (value 1).
    /// </summary>
    public Dictionary<ERaceMode, uint> pRaceModeTips { get { return mRaceModeTips; } set { mRaceModeTips = value; } }
    /// <summary>
    /// Loading adds one entry per saved record, keyed by ERaceMode name; the setter swaps the whole
    /// dictionary, and the manager saves whichever one it holds when it writes.
    /// </summary>
    private Dictionary<ERaceMode, uint> mRaceModeTips = new Dictionary<ERaceMode, uint>();

    /// <summary>
    /// Zero in a new archive; each matching Save* method commits the whole archive, not just this
    /// value.
    /// </summary>
    public uint pIsInPetPageEver { get { return mIsInPetPageEver; } set { mIsInPetPageEver = value; } }
    private uint mIsInPetPageEver;
    public uint pIsInSkillPageEver { get { return mIsInSkillPageEver; } set { mIsInSkillPageEver = value; } }
    private uint mIsInSkillPageEver;
    public uint pIsInEndlessPageEver { get { return mIsInEndlessPageEver; } set { mIsInEndlessPageEver = value; } }
    private uint mIsInEndlessPageEver;

    /// <summary>
    /// Map unlocks and best scores get no start value, so they begin at zero.
    /// </summary>
    public uint pMap1UnLock { get { return mMap1UnLock; } set { mMap1UnLock = value; } }
    private uint mMap1UnLock;
    public uint pMap2UnLock { get { return mMap2UnLock; } set { mMap2UnLock = value; } }
    private uint mMap2UnLock;
    public uint pMap3UnLock { get { return mMap3UnLock; } set { mMap3UnLock = value; } }
    private uint mMap3UnLock;
    public uint pMap1BestScore { get { return mMap1BestScore; } set { mMap1BestScore = value; } }
    private uint mMap1BestScore;
    public uint pMap2BestScore { get { return mMap2BestScore; } set { mMap2BestScore = value; } }
    private uint mMap2BestScore;
    public uint pMap3BestScore { get { return mMap3BestScore; } set { mMap3BestScore = value; } }
    private uint mMap3BestScore;
    /// <summary>
    /// Five in a new archive, the same as the number of endless tickets a new player receives.
    /// </summary>
    public uint pMaxEndlessCnt { get { return mMaxEndlessCnt; } set { mMaxEndlessCnt = value; } }
    private uint mMaxEndlessCnt;

    public bool pIsObtainRatingReward { get { return mIsObtainRatingReward; } set { mIsObtainRatingReward = value; } }
    private bool mIsObtainRatingReward;
    public bool pWasGotoRating { get { return mWasGotoRating; } set { mWasGotoRating = value; } }
    private bool mWasGotoRating;
    public uint pPopRatingCount { get { return mPopRatingCount; } set { mPopRatingCount = value; } }
    private uint mPopRatingCount;

    /// <summary>
    /// Both are true in a new archive; a missing key loads as false, since GetBool reads the
    /// default 0 as false.
    /// </summary>
    public bool pIsOpenMusic { get { return mIsOpenMusic; } set { mIsOpenMusic = value; } }
    private bool mIsOpenMusic;
    public bool pIsOpenVibrate { get { return mIsOpenVibrate; } set { mIsOpenVibrate = value; } }
    private bool mIsOpenVibrate;
}
