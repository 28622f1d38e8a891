using UnityEngine;

/// <summary>
/// The player's VIP level, kept in PlayerPrefs under "VipLevel" (0 = None, a new player).
/// </summary>
public class LogicVIP
{
    private static LogicVIP mInstance;
    public static LogicVIP instance { get { if (mInstance == null) mInstance = new LogicVIP(); return mInstance; } }

    private const string VIP_KEY = "VipLevel";

    public EVipLevel getCurrentVipLevel()
    {
        return (EVipLevel)PlayerPrefs.GetInt(VIP_KEY, (int)EVipLevel.None);
    }
}
