using UnityEngine;

/// <summary>
/// The endless run: the selected map (1-3) and the score of the current run.
/// </summary>
public class LogicEndless
{
    private static LogicEndless mInstance;
    public static LogicEndless instance { get { if (mInstance == null) mInstance = new LogicEndless(); return mInstance; } }

    private uint mCurScore;
    public uint pCurScore { get { return mCurScore; } set { mCurScore = value; } }

    private int mSelectedMapId = 1;
    public int pSelectedMapId { get { return mSelectedMapId; } set { mSelectedMapId = value; } }

    /// <summary>
    /// True when the current gun's DPS reaches the mission's pBetterDPS (the same test NPC.cs
    /// makes for the AI speed).
    /// </summary>
    public bool IfCurDpsBetterThan()
    {
        uint curGunDps = PlayerArchiveMgr.instance.GetGunDps(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId);
        return curGunDps >= LogicGame.instance.pCurMissionInfo.pMissionCfg.pBetterDPS;
    }

    public void BeginUploadScore()
    {
        ScoreBoardService.instance.Upload(mSelectedMapId, mCurScore);
    }
}
