/// <summary>
/// Sound blocking: only All makes AudioSystem.pIsBlocked true; None lifts it.
/// </summary>
public enum ESoundBlockType
{
    None,
    All,
}
