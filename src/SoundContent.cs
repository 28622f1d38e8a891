/// <summary>
/// What a sound plays: its name and its type.
/// </summary>
public class SoundContent
{
    private string mName;
    public string pName { get { return mName; } }
    private ESoundType mType;

    public SoundContent(string name, ESoundType type)
    {
        mName = name;
        mType = type;
    }
}
