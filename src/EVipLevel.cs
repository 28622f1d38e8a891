/// <summary>
/// VIP levels: None is 0, then VIP_1 to VIP_4 with values 1 to 4.
/// </summary>
public enum EVipLevel
{
    None = 0,
    VIP_1,
    VIP_2,
    VIP_3,
    VIP_4,
}
