/*
 * Builds one id-keyed table of ItemInfo from the item XML the first time instance is read. The
 * private constructor runs LoadConfig, which enters the Item root and walks the Missions, Guns,
 * Characters, Pets, Skills and Others sections in that order. For each entry it reads the shared
 * id, icon and name through ReadItemInfo, then fills a fresh config object for that kind and
 * attaches it. GetItemInfo is the only lookup afterwards. Numbers parse with the invariant culture
 * and flags count as true only for "1", so a malformed number or enum name, or any id repeated
 * anywhere in the file, throws during loading.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The item config: missions, guns, characters, pets, skills and the other items (currencies and
/// race items), read once from Config/Item.xml with ConfigXml. Every entry carries the attributes
/// ItemId, IconPath and RealName, then the attributes of its kind, named as the config's members.
/// </summary>
public class ItemSystem
{
    private static ItemSystem mInstance;
    /// <summary>
    /// Creating the instance runs the whole load inside the constructor. MainObj.CreateSystems
    /// reads it at start, so the parse happens then rather than at the first lookup.
    /// </summary>
    public static ItemSystem instance { get { if (mInstance == null) mInstance = new ItemSystem(); return mInstance; } }

    private const string CONFIG_PATH = "Config/Item";

    /// <summary>
    /// Shared by every section, so ids must be unique across the whole file, not only within one
    /// kind. Dictionary.Add throws on a repeat, which aborts the load.
    /// </summary>
    private Dictionary<uint, ItemInfo> mItemDict = new Dictionary<uint, ItemInfo>();

    public MissionCfgMgr pMissionCfgMgr { get { return mMissionCfgMgr; } }
    private MissionCfgMgr mMissionCfgMgr = new MissionCfgMgr();
    public SkillCfgMgr pSkillCfgMgr { get { return mSkillCfgMgr; } }
    private SkillCfgMgr mSkillCfgMgr = new SkillCfgMgr();

    private ItemSystem()
    {
        LoadConfig();
    }

    /// <summary>
    /// Returns null for an id the config does not hold.
    /// </summary>
    public ItemInfo GetItemInfo(uint itemId)
    {
        ItemInfo info;
        // A found entry can still be of another kind. A gun id yields an ItemInfo whose
        // pMissionCfg is null, which is why MainObj.StartMission checks both the entry and its
        // mission config.
        if (mItemDict.TryGetValue(itemId, out info))
        {
            return info;
        }

        return null;
    }

    /// <summary>
    /// The sections are read in the order the file holds them: each FindAndEnterNode searches
    /// after the section read before it.
    /// </summary>
    private void LoadConfig()
    {
        ConfigXml xml = new ConfigXml(CONFIG_PATH);
        // Without the Item root the method returns with an empty table, and every later
        // GetItemInfo gives null.
        if (!xml.FindAndEnterNode("Item"))
        {
            return;
        }

        if (xml.FindAndEnterNode("Missions"))
        {
            while (xml.FindChildNode("Mission"))
            {
                ItemInfo info = ReadItemInfo(xml);
                MissionCfg cfg = new MissionCfg();
                cfg.pSceneName = xml.GetChildAttrib("SceneName");
                cfg.pMapId = ParseInt(xml.GetChildAttrib("MapId"));
                // Enum.Parse is case-sensitive here and also accepts a numeric string, so "2" is
                // taken even if no ERaceMode member has that value, while a misspelt name throws.
                cfg.pRealRaceMode = (ERaceMode)Enum.Parse(typeof(ERaceMode), xml.GetChildAttrib("RealRaceMode"));
                cfg.pIsEndless = ParseBool(xml.GetChildAttrib("IsEndless"));
                cfg.pIsBackwardScene = ParseBool(xml.GetChildAttrib("IsBackwardScene"));
                cfg.pDeadline = ParseFloat(xml.GetChildAttrib("Deadline"));
                cfg.pTotalLap = ParseInt(xml.GetChildAttrib("TotalLap"));
                cfg.pFirstPassAwardCoin = ParseUInt(xml.GetChildAttrib("FirstPassAwardCoin"));
                cfg.pFirstPassAwardCrystal = ParseUInt(xml.GetChildAttrib("FirstPassAwardCrystal"));
                cfg.pFirstPassAwardFragment = ParseUInt(xml.GetChildAttrib("FirstPassAwardFragment"));
                cfg.pCommonAwardCoin = ParseUInt(xml.GetChildAttrib("CommonAwardCoin"));
                cfg.pCommonAwardCrystal = ParseUInt(xml.GetChildAttrib("CommonAwardCrystal"));
                cfg.pBetterDPS = ParseUInt(xml.GetChildAttrib("BetterDPS"));
                info.pMissionCfg = cfg;
                mItemDict.Add(info.pItemId, info);
            }
            // Steps back out to the Item level so the next section is searched as a sibling rather
            // than inside Missions.
            xml.OutNode();
        }

        if (xml.FindAndEnterNode("Guns"))
        {
            while (xml.FindChildNode("Gun"))
            {
                ItemInfo info = ReadItemInfo(xml);
                GunCfg cfg = new GunCfg();
                cfg.pPrefabCarPath = xml.GetChildAttrib("PrefabCarPath");
                cfg.pPrefabBoatPath = xml.GetChildAttrib("PrefabBoatPath");
                cfg.pPrefabCraftPath = xml.GetChildAttrib("PrefabCraftPath");
                cfg.pR_SpeedParam_Init = ParseFloat(xml.GetChildAttrib("R_SpeedParam_Init"));
                cfg.pR_SpeedParam_Inc = ParseFloat(xml.GetChildAttrib("R_SpeedParam_Inc"));
                cfg.pR_No2Param_Init = ParseFloat(xml.GetChildAttrib("R_No2Param_Init"));
                cfg.pR_No2Param_Inc = ParseFloat(xml.GetChildAttrib("R_No2Param_Inc"));
                cfg.pR_AccParam_Init = ParseFloat(xml.GetChildAttrib("R_AccParam_Init"));
                cfg.pR_AccParam_Inc = ParseFloat(xml.GetChildAttrib("R_AccParam_Inc"));
                cfg.pR_DriftParam_Init = ParseFloat(xml.GetChildAttrib("R_DriftParam_Init"));
                cfg.pR_DriftParam_Inc = ParseFloat(xml.GetChildAttrib("R_DriftParam_Inc"));
                cfg.pR_DriftParam_2_Init = ParseFloat(xml.GetChildAttrib("R_DriftParam_2_Init"));
                cfg.pR_DriftParam_2_Inc = ParseFloat(xml.GetChildAttrib("R_DriftParam_2_Inc"));
                info.pGunCfg = cfg;
                mItemDict.Add(info.pItemId, info);
            }
            xml.OutNode();
        }

        if (xml.FindAndEnterNode("Characters"))
        {
            while (xml.FindChildNode("Character"))
            {
                ItemInfo info = ReadItemInfo(xml);
                CharacterCfg cfg = new CharacterCfg();
                cfg.pPrefabPath = xml.GetChildAttrib("PrefabPath");
                cfg.pSkillThreeName = xml.GetChildAttrib("SkillThreeName");
                // Into the character to walk its levels, then back out so the next FindChildNode
                // goes on after this character.
                xml.IntoNode();
                // Levels are appended in file order, so three Level children become pLevelList
                // indexes 0, 1 and 2. A character with no Level children keeps an empty list.
                while (xml.FindChildNode("Level"))
                {
                    CharacterLevelCfg levelCfg = new CharacterLevelCfg();
                    levelCfg.pSkillOneValue = ParseUInt(xml.GetChildAttrib("SkillOneValue"));
                    levelCfg.pSkillThreeValue = ParseFloat(xml.GetChildAttrib("SkillThreeValue"));
                    cfg.pLevelList.Add(levelCfg);
                }
                xml.OutNode();
                info.pCharacterCfg = cfg;
                mItemDict.Add(info.pItemId, info);
            }
            xml.OutNode();
        }

        if (xml.FindAndEnterNode("Pets"))
        {
            while (xml.FindChildNode("Pet"))
            {
                ItemInfo info = ReadItemInfo(xml);
                PetCfg cfg = new PetCfg();
                cfg.pPrefabPath = xml.GetChildAttrib("PrefabPath");
                cfg.pCpId = ParseUInt(xml.GetChildAttrib("CpId"));
                cfg.pCpBuffType = (EPetBuffType)Enum.Parse(typeof(EPetBuffType), xml.GetChildAttrib("CpBuffType"));
                cfg.pCpBuffParam = ParseFloat(xml.GetChildAttrib("CpBuffParam"));
                info.pPetCfg = cfg;
                mItemDict.Add(info.pItemId, info);
            }
            xml.OutNode();
        }

        if (xml.FindAndEnterNode("Skills"))
        {
            while (xml.FindChildNode("Skill"))
            {
                ItemInfo info = ReadItemInfo(xml);
                SkillCfg cfg = new SkillCfg();
                cfg.pParam_init = ParseFloat(xml.GetChildAttrib("Param_init"));
                cfg.pParam_inc = ParseFloat(xml.GetChildAttrib("Param_inc"));
                info.pSkillCfg = cfg;
                mItemDict.Add(info.pItemId, info);
            }
            xml.OutNode();
        }

        if (xml.FindAndEnterNode("Others"))
        {
            while (xml.FindChildNode("Other"))
            {
                // Others carry only the shared attributes, so all five kind configs on their
                // ItemInfo stay null.
                ItemInfo info = ReadItemInfo(xml);
                mItemDict.Add(info.pItemId, info);
            }
            xml.OutNode();
        }

        xml.Close();
    }

    /// <summary>
    /// Reads from the child the preceding FindChildNode stopped on, so it must be called only after
    /// that search succeeds.
    /// </summary>
    private ItemInfo ReadItemInfo(ConfigXml xml)
    {
        ItemInfo info = new ItemInfo();
        info.pItemId = ParseUInt(xml.GetChildAttrib("ItemId"));
        info.pIconPath = xml.GetChildAttrib("IconPath");
        info.pRealName = xml.GetChildAttrib("RealName");
        return info;
    }

    private static uint ParseUInt(string text)
    {
        // Text such as "-1" or a value above uint.MaxValue throws instead of wrapping.
        return uint.Parse(text, CultureInfo.InvariantCulture);
    }

    private static int ParseInt(string text)
    {
        return int.Parse(text, CultureInfo.InvariantCulture);
    }

    private static float ParseFloat(string text)
    {
        // The invariant culture makes "1.5" parse as one and a half on any device locale, whereas
        // "1,5" throws.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    private static bool ParseBool(string text)
    {
        // Only the exact text "1" is true. "0", "true", an empty string and null all give false
        // without throwing.
        return text == "1";
    }
}
