/// <summary>
/// Sound type; Game is the sole value, used for engine and drift sounds.
/// </summary>
public enum ESoundType
{
    Game,
}
