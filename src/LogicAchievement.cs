using UnityEngine;

/// <summary>
/// Achievement progress, kept in PlayerPrefs under "Achievement_" + type name. StarCnt and
/// FinishMission are handed totals (all stars got, the nearest mission), so they keep the highest
/// value; the other types add the count.
/// </summary>
public class LogicAchievement
{
    private static LogicAchievement mInstance;
    public static LogicAchievement instance { get { if (mInstance == null) mInstance = new LogicAchievement(); return mInstance; } }

    private const string ACHIEVEMENT_KEY = "Achievement_";

    public void CheckAndFinishAchievement(EAchievementType type, uint count, bool save)
    {
        string key = ACHIEVEMENT_KEY + type.ToString();
        int cur = PlayerPrefs.GetInt(key, 0);
        if (type == EAchievementType.StarCnt || type == EAchievementType.FinishMission)
        {
            if ((int)count > cur)
            {
                PlayerPrefs.SetInt(key, (int)count);
            }
        }
        else
        {
            PlayerPrefs.SetInt(key, cur + (int)count);
        }

        if (save)
        {
            PlayerPrefs.Save();
        }
    }
}
