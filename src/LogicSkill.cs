using UnityEngine;

/// <summary>
/// The skill system lock, kept in PlayerPrefs under "SkillSystemLock" (1 = locked, a new player).
/// </summary>
public class LogicSkill
{
    private static LogicSkill mInstance;
    public static LogicSkill instance { get { if (mInstance == null) mInstance = new LogicSkill(); return mInstance; } }

    private const string LOCK_KEY = "SkillSystemLock";

    public bool pIsLockSkillSystem
    {
        get { return PlayerPrefs.GetInt(LOCK_KEY, 1) != 0; }
        set { PlayerPrefs.SetInt(LOCK_KEY, value ? 1 : 0); PlayerPrefs.Save(); }
    }
}
