/// <summary>
/// Payment outcomes: success is 0, then not enough money and an invalid pay type.
/// </summary>
public enum EPayResultCode
{
    PC_SUCCESS = 0,
    PC_NOT_ENOUGH_MONEY,
    PC_INVALID_PAY_TYPE,
}
