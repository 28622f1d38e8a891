/// <summary>
/// Drift state of a racer: None outside a drift, DriftLeft/DriftRight while drifting, DOWN keeps
/// the normal turn limit (NPC.CalcMoveDirection).
/// </summary>
public enum DriftType
{
    None = 0,
    DriftLeft,
    DriftRight,
    DOWN,
}
