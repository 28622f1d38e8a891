/// <summary>
/// The game's texts, read from Resources Config/Text.xml when first used.
/// </summary>
public class TextSystem
{
    private static TextSystem mInstance;
    public static TextSystem instance { get { if (mInstance == null) mInstance = new TextSystem(); return mInstance; } }

    public const string TEXT_CONFIG_PATH = "Config/Text";

    private GameTextTable mGameText = new GameTextTable();
    public GameTextTable pGameText { get { return mGameText; } }

    public TextSystem()
    {
        mGameText.Load(TEXT_CONFIG_PATH);
    }
}
