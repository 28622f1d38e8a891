/// <summary>
/// Achievement kinds: coins picked up, wins, kills, stars, finished missions.
/// </summary>
public enum EAchievementType
{
    PickUpCoin = 0,
    WinCnt,
    KillCnt,
    StarCnt,
    FinishMission,
}
