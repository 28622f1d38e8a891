/// <summary>
/// Mission config. pSceneName is the scene ("Map1".."Map4") and pMapId its number; pTotalLap is
/// the lap count the race start gives LogicGame.pTotalLap (0: no lap limit). pDeadline is the time
/// limit of a time-limited race and the interval between eliminations of an elimination race.
/// </summary>
public class MissionCfg
{
    public string pSceneName { get { return mSceneName; } set { mSceneName = value; } }
    private string mSceneName;
    public int pMapId { get { return mMapId; } set { mMapId = value; } }
    private int mMapId;
    public ERaceMode pRealRaceMode { get { return mRealRaceMode; } set { mRealRaceMode = value; } }
    private ERaceMode mRealRaceMode;
    public bool pIsEndless { get { return mIsEndless; } set { mIsEndless = value; } }
    private bool mIsEndless;
    public bool pIsBackwardScene { get { return mIsBackwardScene; } set { mIsBackwardScene = value; } }
    private bool mIsBackwardScene;
    public float pDeadline { get { return mDeadline; } set { mDeadline = value; } }
    private float mDeadline;
    public int pTotalLap { get { return mTotalLap; } set { mTotalLap = value; } }
    private int mTotalLap;

    public uint pFirstPassAwardCoin { get { return mFirstPassAwardCoin; } set { mFirstPassAwardCoin = value; } }
    private uint mFirstPassAwardCoin;
    public uint pFirstPassAwardCrystal { get { return mFirstPassAwardCrystal; } set { mFirstPassAwardCrystal = value; } }
    private uint mFirstPassAwardCrystal;
    public uint pFirstPassAwardFragment { get { return mFirstPassAwardFragment; } set { mFirstPassAwardFragment = value; } }
    private uint mFirstPassAwardFragment;
    public uint pCommonAwardCoin { get { return mCommonAwardCoin; } set { mCommonAwardCoin = value; } }
    private uint mCommonAwardCoin;
    public uint pCommonAwardCrystal { get { return mCommonAwardCrystal; } set { mCommonAwardCrystal = value; } }
    private uint mCommonAwardCrystal;

    /// <summary>
    /// The gun rating (PlayerArchiveMgr.GetGunDps) this mission is tuned for; the AI pushes harder
    /// against a weaker gun.
    /// </summary>
    public uint pBetterDPS { get { return mBetterDPS; } set { mBetterDPS = value; } }
    private uint mBetterDPS;
}
