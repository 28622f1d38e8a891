/// <summary>
/// Builds a pay type's icon resource path from its enum name.
/// </summary>
public class PayUI
{
    public static string GetPayIconPath(EPayType type)
    {
        return "DwzUI/Res/PayIcon/" + type.ToString();
    }
}
