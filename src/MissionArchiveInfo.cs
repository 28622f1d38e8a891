/// <summary>
/// The player's record of one mission: its best stars (0 until passed), best time, and whether it
/// is still locked (pIsLock > 0).
/// </summary>
public class MissionArchiveInfo
{
    public uint pId { get { return mId; } set { mId = value; } }
    private uint mId;
    public byte pStarCnt { get { return mStarCnt; } set { mStarCnt = value; } }
    private byte mStarCnt;
    public float pFinishBestTime { get { return mFinishBestTime; } set { mFinishBestTime = value; } }
    private float mFinishBestTime;
    public uint pIsLock { get { return mIsLock; } set { mIsLock = value; } }
    private uint mIsLock;
}
