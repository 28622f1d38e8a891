/// <summary>
/// Daily task kinds: coins picked up, wins, three-star results, kills.
/// </summary>
public enum EDailyTaskType
{
    PickUpCoin = 0,
    WinCount,
    Get3StarCount,
    KillCount,
}
