using UnityEngine;

/// <summary>
/// The pet system lock, kept in PlayerPrefs under "PetSystemLock" (1 = locked, a new player).
/// </summary>
public class LogicPet
{
    private static LogicPet mInstance;
    public static LogicPet instance { get { if (mInstance == null) mInstance = new LogicPet(); return mInstance; } }

    private const string LOCK_KEY = "PetSystemLock";

    public bool pIsLockPetSystem
    {
        get { return PlayerPrefs.GetInt(LOCK_KEY, 1) != 0; }
        set { PlayerPrefs.SetInt(LOCK_KEY, value ? 1 : 0); PlayerPrefs.Save(); }
    }
}
