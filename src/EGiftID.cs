/// <summary>
/// Gift ids: None is 0, then Revive, BuyDoubleCoin, Invincible, Prop.
/// </summary>
public enum EGiftID
{
    None = 0,
    Revive,
    BuyDoubleCoin,
    Invincible,
    Prop,
}
