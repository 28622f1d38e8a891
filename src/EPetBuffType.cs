/// <summary>
/// The base stat a pet raises when it races with its paired character.
/// </summary>
public enum EPetBuffType
{
    SpeedAdd,
    No2Add,
    AccAdd,
    DriftAdd,
}
