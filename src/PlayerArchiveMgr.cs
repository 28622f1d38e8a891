/*
 * Keeps the player's items, missions and skills in dictionaries and serializes them, with the
 * player values, into PlayerPrefs. The first use of instance runs the constructor. It builds
 * mission and skill records from the config, then either overlays the saved archive on them or
 * makes a new one. Every public change goes through Commit, which rewrites all keys from memory
 * and calls PlayerPrefs.Save only when asked. AppendRecord joins the lists and ReadList splits
 * them, both with the invariant culture, so saved numbers do not depend on the device locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The player's archive, kept in PlayerPrefs. The archive is loaded when the singleton is first
/// used; a player with no archive yet starts with mission 1 open, the first gun, character and
/// pet, a few race items, coins, diamonds and endless tickets.
/// Keys: one per value, "Archive.&lt;Name&gt;" after the PlayerArchiveInfo member (ints, bools as
/// 0/1, pTiDateSnap as a round-trip date string), and one string per list:
/// "Archive.Items" = "itemId,count,characterLevel,lv1,lv2,lv3,lv4;...",
/// "Archive.Missions" = "id,starCnt,finishBestTime,isLock;...", "Archive.Skills" = "id,lvl;...",
/// "Archive.RaceModeTips" = "ERaceMode name,value;...", "Archive.GuideState" = GuideState name,
/// "Archive.TaskDay" = the day the daily tasks count for.
/// Every change is written to PlayerPrefs at once; PlayerPrefs.Save() writes the file. The current
/// gun, character and pet are written when the archive is created: nothing in this part of the
/// game chooses them, and a gun trial swaps the current gun only for one race.
/// </summary>
public class PlayerArchiveMgr
{
    private static PlayerArchiveMgr mInstance;
    /// <summary>
    /// The first access builds the manager, so that call bears the whole archive load or creation.
    /// </summary>
    public static PlayerArchiveMgr instance { get { if (mInstance == null) mInstance = new PlayerArchiveMgr(); return mInstance; } }

    /// <summary>
    /// Currencies and race items are ordinary item records under these fixed ids; diamonds are the
    /// one currency kept in PlayerArchiveInfo instead.
    /// </summary>
    public const uint COIN_ITEM_ID = 90001;
    public const uint CRYSTAL_ITEM_ID = 90002;
    public const uint MONSTERSOUL_ITEM_ID = 90004;
    public const uint GUN_FRAGMENT_ITEM_ID = 90005;
    public const uint CHEST_ITEM_ID = 90006;
    public const uint ENDLESSTICKET_ITEM_ID = 90007;
    public const uint RACE_NO2_ITEM_ID = 91001;
    public const uint RACE_HUDUN_ITEM_ID = 91002;
    public const uint RACE_MAFENGWO_ITEM_ID = 91003;
    public const uint RACE_YINSHEN_ITEM_ID = 91004;

    /// <summary>
    /// Missions count up from 1 and skills from 11001; InitFromConfig stops at the first id the
    /// config lacks.
    /// </summary>
    private const uint FIRST_MISSION_ID = 1;
    private const uint FIRST_SKILL_ID = 11001;
    private const uint NEW_PLAYER_GUN_ID = 30001;
    private const uint NEW_PLAYER_CHARACTER_ID = 20001;
    private const uint NEW_PLAYER_PET_ID = 40001;
    private const uint NEW_PLAYER_COIN = 2000;
    private const uint NEW_PLAYER_DIAMOND = 20;
    /// <summary>
    /// Each of the four race items starts at three for a new player.
    /// </summary>
    public const uint NEW_PLAYER_RACE_ITEM = 3;
    /// <summary>
    /// Sets both the starting endless tickets and pMaxEndlessCnt.
    /// </summary>
    private const uint MAX_ENDLESS_CNT = 5;

    /// <summary>
    /// Every key starts with this prefix; GetUInt, SetUInt, GetBool and SetBool add it to the bare
    /// member name.
    /// </summary>
    private const string KEY = "Archive.";
    private const string KEY_ITEMS = KEY + "Items";
    private const string KEY_MISSIONS = KEY + "Missions";
    private const string KEY_SKILLS = KEY + "Skills";
    private const string KEY_RACE_MODE_TIPS = KEY + "RaceModeTips";
    private const string KEY_GUIDE_STATE = KEY + "GuideState";
    private const string KEY_TASK_DAY = KEY + "TaskDay";

    public PlayerArchiveInfo pPlayerArchiveInfo { get { return mPlayerArchiveInfo; } }
    /// <summary>
    /// Assigned once here and never replaced, so callers may keep the reference across loads and
    /// saves.
    /// </summary>
    private PlayerArchiveInfo mPlayerArchiveInfo = new PlayerArchiveInfo();

    private Dictionary<uint, ItemArchiveInfo> mItemDict = new Dictionary<uint, ItemArchiveInfo>();
    /// <summary>
    /// Sorted by id, so GetNearestMissionId walks missions in ascending order and the mission
    /// string is saved in that order.
    /// </summary>
    private SortedDictionary<uint, MissionArchiveInfo> mMissionDict = new SortedDictionary<uint, MissionArchiveInfo>();
    private SortedDictionary<uint, SkillArchiveInfo> mSkillDict = new SortedDictionary<uint, SkillArchiveInfo>();
    /// <summary>
    /// The day the daily tasks count for; it is kept apart from PlayerArchiveInfo and saved as
    /// yyyy-MM-dd.
    /// </summary>
    private DateTime mTaskDay;

    private PlayerArchiveMgr()
    {
        // Must run before loading, because LoadArchive only fills the mission and skill records
        // made here and does not create new ones.
        InitFromConfig();
        // The items key marks an existing archive; CreateNewArchive writes a non-empty items
        // string.
        if (PlayerPrefs.HasKey(KEY_ITEMS))
        {
            LoadArchive();
        }
        else
        {
            CreateNewArchive();
        }
    }

    #region 查询

    /// <summary>
    /// Null when the player does not own the item.
    /// </summary>
    public ItemArchiveInfo GetItemArchiveInfo(uint itemId)
    {
        ItemArchiveInfo info;
        if (mItemDict.TryGetValue(itemId, out info))
        {
            return info;
        }

        return null;
    }

    /// <summary>
    /// Null when the config holds no such mission.
    /// </summary>
    public MissionArchiveInfo GetMissionArchive(uint missionId)
    {
        MissionArchiveInfo info;
        if (mMissionDict.TryGetValue(missionId, out info))
        {
            return info;
        }

        return null;
    }

    /// <summary>
    /// Null when the config holds no such skill.
    /// </summary>
    public SkillArchiveInfo GetSkillArchive(uint skillId)
    {
        SkillArchiveInfo info;
        if (mSkillDict.TryGetValue(skillId, out info))
        {
            return info;
        }

        return null;
    }

    /// <summary>
    /// The highest open mission not passed yet (endless missions earn no stars, so they are
    /// passed over); when every open mission is passed, the highest open one.
    /// </summary>
    public uint GetNearestMissionId()
    {
        // Ids ascend, so the last match wins. Example: missions 1-3 are open, 1 and 3 have stars
        // and 2 has none, so nearestId ends as 2. With all three starred, the method returns
        // lastUnlockId, 3.
        uint nearestId = 0;
        uint lastUnlockId = 0;
        foreach (MissionArchiveInfo info in mMissionDict.Values)
        {
            if (info.pIsLock != 0)
            {
                continue;
            }

            lastUnlockId = info.pId;
            // The config result is read without a check; that holds because every record here was
            // made by InitFromConfig from an id the config has.
            if (info.pStarCnt == 0 && !ItemSystem.instance.GetItemInfo(info.pId).pMissionCfg.pIsEndless)
            {
                nearestId = info.pId;
            }
        }

        // Zero only when no mission is open.
        return nearestId != 0 ? nearestId : lastUnlockId;
    }

    /// <summary>
    /// The stars of all missions together.
    /// </summary>
    public uint GetGotAllStarCnt()
    {
        uint starCnt = 0;
        foreach (MissionArchiveInfo info in mMissionDict.Values)
        {
            starCnt += info.pStarCnt;
        }

        return starCnt;
    }

    /// <summary>
    /// The gun's rating from its stats at the player's levels (level 1 for a gun not owned):
    /// speed * 10 + nitro * 40 + acceleration * 10 + both drift values, rounded.
    /// </summary>
    public uint GetGunDps(uint gunId)
    {
        // Precondition: gunId is an item in the config, since its pGunCfg is read directly.
        GunCfg cfg = ItemSystem.instance.GetItemInfo(gunId).pGunCfg;
        uint lvSpeed = 1;
        uint lvNo2 = 1;
        uint lvAcc = 1;
        uint lvDrift = 1;
        ItemArchiveInfo data = GetItemArchiveInfo(gunId);
        // An owned gun uses its four saved levels; the fourth level drives both drift values.
        if (data != null)
        {
            lvSpeed = data.pLv_GunParam_1;
            lvNo2 = data.pLv_GunParam_2;
            lvAcc = data.pLv_GunParam_3;
            lvDrift = data.pLv_GunParam_4;
        }

        // Each stat grows by its Inc fraction per level above 1. Example: Init 2 with Inc 0.1 at
        // level 3 gives 2 * 1.1^2 = 2.42. Levels start at 1, so the exponent is never below zero
        // for records made by AddItem.
        double speed = cfg.pR_SpeedParam_Init * Math.Pow(1.0f + cfg.pR_SpeedParam_Inc, lvSpeed - 1);
        double no2 = cfg.pR_No2Param_Init * Math.Pow(1.0f + cfg.pR_No2Param_Inc, lvNo2 - 1);
        double acc = cfg.pR_AccParam_Init * Math.Pow(1.0f + cfg.pR_AccParam_Inc, lvAcc - 1);
        double drift = cfg.pR_DriftParam_Init * Math.Pow(1.0f + cfg.pR_DriftParam_Inc, lvDrift - 1);
        double drift2 = cfg.pR_DriftParam_2_Init * Math.Pow(1.0f + cfg.pR_DriftParam_2_Inc, lvDrift - 1);
        // Example: speed 2.42, nitro 1, acceleration 3 and drifts 5 and 4 give 24.2 + 40 + 30 + 5
        // + 4 = 103.2, which rounds to 103.
        return (uint)Math.Round(speed * 10 + no2 * 40 + acc * 10 + drift + drift2);
    }

    /// <summary>
    /// Starts a new day of daily tasks when pTiDateSnap falls on another day than the one the
    /// tasks count for.
    /// </summary>
    public void InitTaskArchiveDict()
    {
        // The time of day is dropped, so only a change of calendar day resets. This writes the
        // keys but does not flush the PlayerPrefs file.
        if (mPlayerArchiveInfo.pTiDateSnap.Date != mTaskDay)
        {
            mTaskDay = mPlayerArchiveInfo.pTiDateSnap.Date;
            WriteArchive();
        }
    }

    #endregion

    #region 更新

    /// <summary>
    /// Adds delta to the item's count and saves. False, and nothing changes, when the count would
    /// go below zero. An item not owned yet is added.
    /// </summary>
    public bool UpdateItem(uint itemId, int delta)
    {
        // ChangeItemCount leaves everything untouched when it refuses, so nothing is written.
        if (!ChangeItemCount(itemId, delta))
        {
            return false;
        }

        Commit(true);
        return true;
    }

    /// <summary>
    /// Unlike UpdateItem, a refused change here is silent, and the archive is still committed.
    /// </summary>
    public void UpdateCoin(int delta, bool save)
    {
        ChangeItemCount(COIN_ITEM_ID, delta);
        Commit(save);
    }

    public void UpdateMonsterSoul(int delta, bool save)
    {
        ChangeItemCount(MONSTERSOUL_ITEM_ID, delta);
        Commit(save);
    }

    public void UpdateChest(int delta, bool save)
    {
        ChangeItemCount(CHEST_ITEM_ID, delta);
        Commit(save);
    }

    public void UpdateGunFragment(int delta, bool save)
    {
        ChangeItemCount(GUN_FRAGMENT_ITEM_ID, delta);
        Commit(save);
    }

    public void UpdateCrystal(int delta, bool save)
    {
        ChangeItemCount(CRYSTAL_ITEM_ID, delta);
        Commit(save);
    }

    public void UpdateEndlessTicket(int delta, bool save)
    {
        ChangeItemCount(ENDLESSTICKET_ITEM_ID, delta);
        Commit(save);
    }

    /// <summary>
    /// False, and nothing changes, when there are not enough diamonds.
    /// </summary>
    public bool UpdateDiamond(int delta, bool save)
    {
        // Widened to long so a delta larger than the balance is caught instead of wrapping: 5 +
        // (-8) gives -3 and is refused.
        long count = (long)mPlayerArchiveInfo.pDiamond + delta;
        if (count < 0)
        {
            return false;
        }

        mPlayerArchiveInfo.pDiamond = (uint)count;
        Commit(save);
        return true;
    }

    private bool ChangeItemCount(uint itemId, int delta)
    {
        ItemArchiveInfo info = GetItemArchiveInfo(itemId);
        // A missing item counts as zero, so a negative delta on it is refused and creates no
        // record, while a positive delta adds one.
        long count = (info != null ? (long)info.pCount : 0) + delta;
        if (count < 0)
        {
            return false;
        }

        if (info == null)
        {
            // Created with count 0 and overwritten just below, so AddItem's default levels of 1
            // still apply.
            info = AddItem(itemId, 0);
        }

        info.pCount = (uint)count;
        return true;
    }

    #endregion

    #region 保存

    // Each Save* writes the archive and the PlayerPrefs file whatever its flag: FinishGame saves
    // the unlocks it makes with false, and nothing after it writes the file.
    public void SaveIsFirstGunProbation(bool save)
    {
        Commit(true);
    }

    public void SaveRaceModeTipsData(bool save)
    {
        Commit(true);
    }

    public void SaveCurrGuideState(bool save)
    {
        // Unlike the other Save* methods, this one stores a value WriteArchive leaves out: the
        // guide state, by enum name.
        PlayerPrefs.SetString(KEY_GUIDE_STATE, UIGuideSystem.instance.pGuideState.ToString());
        Commit(true);
    }

    public void SaveIsFirstInGame(bool save)
    {
        Commit(true);
    }

    public void SaveIsInPetPageEver(bool save)
    {
        Commit(true);
    }

    public void SaveIsInSkillPageEver(bool save)
    {
        Commit(true);
    }

    public void SaveIsInEndlessPageEver(bool save)
    {
        Commit(true);
    }

    public void SaveMissionData(bool save)
    {
        Commit(true);
    }

    public void SaveCtrlMode()
    {
        Commit(true);
    }

    private void Commit(bool save)
    {
        // Every commit rewrites all keys from memory, so a field changed anywhere reaches
        // PlayerPrefs here. Without save, PlayerPrefs holds the values, but this call does not
        // write its file.
        WriteArchive();
        if (save)
        {
            PlayerPrefs.Save();
        }
    }

    #endregion

    #region 读写

    /// <summary>
    /// One mission record per mission of the config (only the first open) and one skill record
    /// per skill (not learned); a loaded archive then overwrites them.
    /// </summary>
    private void InitFromConfig()
    {
        // ItemSystem must have its config before instance is first used, or no record is made. A
        // gap in the ids hides every later mission.
        for (uint id = FIRST_MISSION_ID; ItemSystem.instance.GetItemInfo(id) != null; ++id)
        {
            MissionArchiveInfo mission = new MissionArchiveInfo();
            mission.pId = id;
            // Only mission 1 starts open; a loaded archive then overwrites pIsLock for each saved
            // mission.
            mission.pIsLock = id == FIRST_MISSION_ID ? 0u : 1u;
            mMissionDict.Add(id, mission);
        }

        for (uint id = FIRST_SKILL_ID; ItemSystem.instance.pSkillCfgMgr.GetData(id) != null; ++id)
        {
            mSkillDict.Add(id, new SkillArchiveInfo());
        }
    }

    private void CreateNewArchive()
    {
        PlayerArchiveInfo player = mPlayerArchiveInfo;
        player.pCurGunId = NEW_PLAYER_GUN_ID;
        player.pCurCharacterId = NEW_PLAYER_CHARACTER_ID;
        player.pCurPetId = NEW_PLAYER_PET_ID;
        player.pDiamond = NEW_PLAYER_DIAMOND;
        player.pIsFirstInGame = true;
        // The snap and the task day both start on today, so InitTaskArchiveDict finds no new day
        // on the first run.
        player.pTiDateSnap = DateTime.Now;
        player.pMaxEndlessCnt = MAX_ENDLESS_CNT;
        player.pIsOpenMusic = true;
        player.pIsOpenVibrate = true;
        mTaskDay = player.pTiDateSnap.Date;

        // Each id is added once; AddItem uses Dictionary.Add, which throws on a repeated id.
        AddItem(COIN_ITEM_ID, NEW_PLAYER_COIN);
        AddItem(CRYSTAL_ITEM_ID, 0);
        AddItem(MONSTERSOUL_ITEM_ID, 0);
        AddItem(GUN_FRAGMENT_ITEM_ID, 0);
        AddItem(CHEST_ITEM_ID, 0);
        AddItem(ENDLESSTICKET_ITEM_ID, MAX_ENDLESS_CNT);
        AddItem(RACE_NO2_ITEM_ID, NEW_PLAYER_RACE_ITEM);
        AddItem(RACE_HUDUN_ITEM_ID, NEW_PLAYER_RACE_ITEM);
        AddItem(RACE_MAFENGWO_ITEM_ID, NEW_PLAYER_RACE_ITEM);
        AddItem(RACE_YINSHEN_ITEM_ID, NEW_PLAYER_RACE_ITEM);
        AddItem(NEW_PLAYER_GUN_ID, 1);
        AddItem(NEW_PLAYER_CHARACTER_ID, 1);
        AddItem(NEW_PLAYER_PET_ID, 1);

        PlayerPrefs.SetInt(KEY + "CurGunId", (int)player.pCurGunId);
        PlayerPrefs.SetInt(KEY + "CurCharacterId", (int)player.pCurCharacterId);
        PlayerPrefs.SetInt(KEY + "CurPetId", (int)player.pCurPetId);
        // Writes everything else but does not call PlayerPrefs.Save, so the new archive reaches
        // the file only at the next flushing commit.
        WriteArchive();
    }

    /// <summary>
    /// A new item record: count given, character and gun levels 1.
    /// </summary>
    private ItemArchiveInfo AddItem(uint itemId, uint count)
    {
        ItemArchiveInfo info = new ItemArchiveInfo();
        info.pItemId = itemId;
        info.pCount = count;
        info.pCharacterLevel = 1;
        info.pLv_GunParam_1 = 1;
        info.pLv_GunParam_2 = 1;
        info.pLv_GunParam_3 = 1;
        info.pLv_GunParam_4 = 1;
        mItemDict.Add(itemId, info);
        return info;
    }

    private void LoadArchive()
    {
        PlayerArchiveInfo player = mPlayerArchiveInfo;
        // GetUInt and GetBool return zero or false for a missing key, so a value absent from an
        // older archive loads as its zero default.
        player.pCurGunId = GetUInt("CurGunId");
        player.pCurCharacterId = GetUInt("CurCharacterId");
        player.pCurPetId = GetUInt("CurPetId");
        player.pDiamond = GetUInt("Diamond");
        player.pIsFirstGunProbation = GetBool("IsFirstGunProbation");
        player.pIsFirstInGame = GetBool("IsFirstInGame");
        // A missing key gives an empty string, which DateTime.Parse rejects with a
        // FormatException; RoundtripKind restores the saved Kind.
        player.pTiDateSnap = DateTime.Parse(PlayerPrefs.GetString(KEY + "TiDateSnap", string.Empty), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        player.pEndlessPlayAccCnt = GetUInt("EndlessPlayAccCnt");
        player.pMissionPlayAccCnt = GetUInt("MissionPlayAccCnt");
        player.pMissionWinAccCnt = GetUInt("MissionWinAccCnt");
        player.pMissionPlaySecAccCnt = GetUInt("MissionPlaySecAccCnt");
        player.pEndlessPlaySecAccCnt = GetUInt("EndlessPlaySecAccCnt");
        player.pCtrlModeVal = PlayerPrefs.GetInt(KEY + "CtrlModeVal", 0);
        player.pIsInPetPageEver = GetUInt("IsInPetPageEver");
        player.pIsInSkillPageEver = GetUInt("IsInSkillPageEver");
        player.pIsInEndlessPageEver = GetUInt("IsInEndlessPageEver");
        player.pMap1UnLock = GetUInt("Map1UnLock");
        player.pMap2UnLock = GetUInt("Map2UnLock");
        player.pMap3UnLock = GetUInt("Map3UnLock");
        player.pMap1BestScore = GetUInt("Map1BestScore");
        player.pMap2BestScore = GetUInt("Map2BestScore");
        player.pMap3BestScore = GetUInt("Map3BestScore");
        player.pMaxEndlessCnt = GetUInt("MaxEndlessCnt");
        player.pIsObtainRatingReward = GetBool("IsObtainRatingReward");
        player.pWasGotoRating = GetBool("WasGotoRating");
        player.pPopRatingCount = GetUInt("PopRatingCount");
        player.pIsOpenMusic = GetBool("IsOpenMusic");
        player.pIsOpenVibrate = GetBool("IsOpenVibrate");
        // Saved as yyyy-MM-dd, so it parses to midnight, which is what the .Date it is compared
        // with also is.
        mTaskDay = DateTime.Parse(PlayerPrefs.GetString(KEY_TASK_DAY, string.Empty), CultureInfo.InvariantCulture);

        foreach (string[] fields in ReadList(KEY_ITEMS))
        {
            ItemArchiveInfo info = new ItemArchiveInfo();
            info.pItemId = ParseUInt(fields[0]);
            info.pCount = ParseUInt(fields[1]);
            info.pCharacterLevel = ParseUInt(fields[2]);
            info.pLv_GunParam_1 = ParseUInt(fields[3]);
            info.pLv_GunParam_2 = ParseUInt(fields[4]);
            info.pLv_GunParam_3 = ParseUInt(fields[5]);
            info.pLv_GunParam_4 = ParseUInt(fields[6]);
            // Indexer assignment, so a repeated id in the saved string keeps the last record
            // instead of throwing.
            mItemDict[info.pItemId] = info;
        }

        foreach (string[] fields in ReadList(KEY_MISSIONS))
        {
            // Missions are looked up, not created: the saved id must still be in the config, or
            // info is null.
            MissionArchiveInfo info = GetMissionArchive(ParseUInt(fields[0]));
            // Parsed as a byte, so a saved star count above 255 throws OverflowException.
            info.pStarCnt = byte.Parse(fields[1], CultureInfo.InvariantCulture);
            // Written with the R format, so the float reads back to the same value.
            info.pFinishBestTime = float.Parse(fields[2], CultureInfo.InvariantCulture);
            info.pIsLock = ParseUInt(fields[3]);
        }

        foreach (string[] fields in ReadList(KEY_SKILLS))
        {
            // Same rule as missions: only skills that InitFromConfig made can receive a saved
            // level.
            GetSkillArchive(ParseUInt(fields[0])).pLvl = ParseUInt(fields[1]);
        }

        foreach (string[] fields in ReadList(KEY_RACE_MODE_TIPS))
        {
            // Parses the enum name that AppendRecord wrote with Convert.ToString; an unknown name
            // throws.
            player.pRaceModeTips[(ERaceMode)Enum.Parse(typeof(ERaceMode), fields[0])] = ParseUInt(fields[1]);
        }
    }

    /// <summary>
    /// Writes every value but the current gun, character and pet to PlayerPrefs.
    /// </summary>
    private void WriteArchive()
    {
        // Rebuilds every key from memory except the current ids and the guide state, overwriting
        // whatever PlayerPrefs held before.
        PlayerArchiveInfo player = mPlayerArchiveInfo;
        SetUInt("Diamond", player.pDiamond);
        SetBool("IsFirstGunProbation", player.pIsFirstGunProbation);
        SetBool("IsFirstInGame", player.pIsFirstInGame);
        // The round-trip "o" format keeps ticks and Kind, which matches the RoundtripKind parse in
        // LoadArchive.
        PlayerPrefs.SetString(KEY + "TiDateSnap", player.pTiDateSnap.ToString("o", CultureInfo.InvariantCulture));
        SetUInt("EndlessPlayAccCnt", player.pEndlessPlayAccCnt);
        SetUInt("MissionPlayAccCnt", player.pMissionPlayAccCnt);
        SetUInt("MissionWinAccCnt", player.pMissionWinAccCnt);
        SetUInt("MissionPlaySecAccCnt", player.pMissionPlaySecAccCnt);
        SetUInt("EndlessPlaySecAccCnt", player.pEndlessPlaySecAccCnt);
        PlayerPrefs.SetInt(KEY + "CtrlModeVal", player.pCtrlModeVal);
        SetUInt("IsInPetPageEver", player.pIsInPetPageEver);
        SetUInt("IsInSkillPageEver", player.pIsInSkillPageEver);
        SetUInt("IsInEndlessPageEver", player.pIsInEndlessPageEver);
        SetUInt("Map1UnLock", player.pMap1UnLock);
        SetUInt("Map2UnLock", player.pMap2UnLock);
        SetUInt("Map3UnLock", player.pMap3UnLock);
        SetUInt("Map1BestScore", player.pMap1BestScore);
        SetUInt("Map2BestScore", player.pMap2BestScore);
        SetUInt("Map3BestScore", player.pMap3BestScore);
        SetUInt("MaxEndlessCnt", player.pMaxEndlessCnt);
        SetBool("IsObtainRatingReward", player.pIsObtainRatingReward);
        SetBool("WasGotoRating", player.pWasGotoRating);
        SetUInt("PopRatingCount", player.pPopRatingCount);
        SetBool("IsOpenMusic", player.pIsOpenMusic);
        SetBool("IsOpenVibrate", player.pIsOpenVibrate);
        PlayerPrefs.SetString(KEY_TASK_DAY, mTaskDay.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));

        StringBuilder sb = new StringBuilder();
        foreach (ItemArchiveInfo info in mItemDict.Values)
        {
            // Seven fields, in the order LoadArchive reads them back by index.
            AppendRecord(sb, info.pItemId, info.pCount, info.pCharacterLevel, info.pLv_GunParam_1, info.pLv_GunParam_2, info.pLv_GunParam_3, info.pLv_GunParam_4);
        }
        PlayerPrefs.SetString(KEY_ITEMS, sb.ToString());

        // Clearing Length empties the shared builder, so AppendRecord's first-record check holds
        // again and no list starts with a separator.
        sb.Length = 0;
        foreach (MissionArchiveInfo info in mMissionDict.Values)
        {
            // The star count and lock state go through the invariant culture like the rest; the
            // best time is preformatted with R.
            AppendRecord(sb, info.pId, info.pStarCnt, info.pFinishBestTime.ToString("R", CultureInfo.InvariantCulture), info.pIsLock);
        }
        PlayerPrefs.SetString(KEY_MISSIONS, sb.ToString());

        sb.Length = 0;
        foreach (KeyValuePair<uint, SkillArchiveInfo> pair in mSkillDict)
        {
            // The skill id comes from the dictionary key, since the record written here holds only
            // the level.
            AppendRecord(sb, pair.Key, pair.Value.pLvl);
        }
        PlayerPrefs.SetString(KEY_SKILLS, sb.ToString());

        sb.Length = 0;
        foreach (KeyValuePair<ERaceMode, uint> pair in player.pRaceModeTips)
        {
            // The enum key converts to its name, which LoadArchive parses back with Enum.Parse.
            AppendRecord(sb, pair.Key, pair.Value);
        }
        PlayerPrefs.SetString(KEY_RACE_MODE_TIPS, sb.ToString());
    }

    private static void AppendRecord(StringBuilder sb, params object[] fields)
    {
        // The separator goes before every record after the first, so there is no trailing ';'.
        // Example: coins then crystals give "90001,2000,1,1,1,1,1;90002,0,1,1,1,1,1".
        if (sb.Length > 0)
        {
            sb.Append(';');
        }

        for (int i = 0; i < fields.Length; ++i)
        {
            if (i > 0)
            {
                sb.Append(',');
            }
            // The invariant culture keeps '.' as the decimal point, which the invariant parsers in
            // LoadArchive expect.
            sb.Append(Convert.ToString(fields[i], CultureInfo.InvariantCulture));
        }
    }

    private static List<string[]> ReadList(string key)
    {
        List<string[]> list = new List<string[]>();
        string text = PlayerPrefs.GetString(key, string.Empty);
        // An empty string yields no records; splitting it would give one empty record whose fields
        // cannot parse.
        if (text.Length > 0)
        {
            foreach (string record in text.Split(';'))
            {
                // Fields are neither trimmed nor counted, so each record must hold as many fields
                // as its reader indexes.
                list.Add(record.Split(','));
            }
        }

        return list;
    }

    private static uint GetUInt(string name)
    {
        // The uint is cast through int in both directions; a missing key reads as 0.
        return (uint)PlayerPrefs.GetInt(KEY + name, 0);
    }

    private static void SetUInt(string name, uint value)
    {
        PlayerPrefs.SetInt(KEY + name, (int)value);
    }

    private static bool GetBool(string name)
    {
        // Any nonzero int reads as true, though SetBool only writes 1.
        return PlayerPrefs.GetInt(KEY + name, 0) != 0;
    }

    private static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(KEY + name, value ? 1 : 0);
    }

    private static uint ParseUInt(string text)
    {
        // Uses the invariant culture, matching how AppendRecord wrote the number; any text that is
        // not an unsigned integer throws.
        return uint.Parse(text, CultureInfo.InvariantCulture);
    }

    #endregion
}
