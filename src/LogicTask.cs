using System;
using UnityEngine;

/// <summary>
/// Daily task progress, kept in PlayerPrefs: "DailyTask_" + type name holds today's count and
/// "DailyTask_Date" (yyyyMMdd) the day it counts for. A new day starts every count from 0.
/// </summary>
public class LogicTask
{
    private static LogicTask mInstance;
    public static LogicTask instance { get { if (mInstance == null) mInstance = new LogicTask(); return mInstance; } }

    private const string TASK_KEY = "DailyTask_";
    private const string DATE_KEY = "DailyTask_Date";

    public void CheckAndFinishTask(EDailyTaskType type, uint count, bool save)
    {
        string today = DateTime.Now.ToString("yyyyMMdd");
        if (PlayerPrefs.GetString(DATE_KEY, "") != today)
        {
            foreach (EDailyTaskType t in Enum.GetValues(typeof(EDailyTaskType)))
            {
                PlayerPrefs.SetInt(TASK_KEY + t.ToString(), 0);
            }
            PlayerPrefs.SetString(DATE_KEY, today);
        }

        string key = TASK_KEY + type.ToString();
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + (int)count);
        if (save)
        {
            PlayerPrefs.Save();
        }
    }
}
