/// <summary>
/// Tuning values of the race. PingminCheMaxCnt and HitAISoundPlayLastTime change while playing.
/// </summary>
public static class StaticDef
{
    // Seconds between two checks whether the host is aimed at.
    public const float CheckMiaozhunFreqTi = 10f;
    // Traffic cars alive at once (LogicGame.ChangePmcMaxCnt moves it).
    public static int PingminCheMaxCnt = 3;
    // Degrees turned at the start of a drift with the raised turn limit.
    public const float DriftRotaAngleAtSpeedMul = 30f;
    public const float JumpSpeedDownMul = 1f;
    // Fall acceleration, units per second squared.
    public const float GravitySpeedMul = 30f;
    public const float CameraShakeTime = 0.3f;
    public const float CameraShakeRange = 0.5f;
    // Past this angle to the track direction a racer counts as facing the wrong way.
    public const float COMMON_TURNAROUND_MAX_ANGLE = 100f;
    // realtimeSinceStartup of the last "jizhong" sound of a hit AI.
    public static float HitAISoundPlayLastTime = 0f;
}
