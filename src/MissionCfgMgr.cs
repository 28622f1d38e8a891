/// <summary>
/// Mission rules over the item config and the player's mission archive.
/// </summary>
public class MissionCfgMgr
{
    /// <summary>
    /// Gives the next mission's archive and config (both null after the last mission) and answers
    /// whether the next mission can be unlocked now: it is still locked, and this mission is open
    /// and passed. An open endless mission counts as passed, since an endless run earns no stars.
    /// </summary>
    public bool IfCanUnlockNextMission(uint missionId, out MissionArchiveInfo nextArchive, out ItemInfo nextInfo)
    {
        nextArchive = PlayerArchiveMgr.instance.GetMissionArchive(missionId + 1);
        nextInfo = ItemSystem.instance.GetItemInfo(missionId + 1);
        if (nextArchive == null || nextArchive.pIsLock == 0)
        {
            return false;
        }

        MissionArchiveInfo curArchive = PlayerArchiveMgr.instance.GetMissionArchive(missionId);
        if (curArchive.pIsLock != 0)
        {
            return false;
        }

        return curArchive.pStarCnt > 0 || ItemSystem.instance.GetItemInfo(missionId).pMissionCfg.pIsEndless;
    }
}
