/// <summary>
/// Pay currencies: Coin is 0, then Crystal and Diamond.
/// </summary>
public enum EPayType
{
    Coin = 0,
    Crystal,
    Diamond,
}
