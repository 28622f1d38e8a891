using System.Collections.Generic;

/// <summary>
/// Character config. pSkillThreeName names the third skill ("Character.Skill.CoinAdd", ...No2Add,
/// ...HuDunAdd, ...YinShenAdd, ...MaFengWoAdd); pLevelList holds one entry per level, level 1 first.
/// </summary>
public class CharacterCfg
{
    public string pPrefabPath { get { return mPrefabPath; } set { mPrefabPath = value; } }
    private string mPrefabPath;
    public string pSkillThreeName { get { return mSkillThreeName; } set { mSkillThreeName = value; } }
    private string mSkillThreeName;
    public List<CharacterLevelCfg> pLevelList { get { return mLevelList; } set { mLevelList = value; } }
    private List<CharacterLevelCfg> mLevelList = new List<CharacterLevelCfg>();
}
