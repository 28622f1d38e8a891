/// <summary>
/// How a sound object is created: its content, whether it loops and whether it goes away once
/// played.
/// </summary>
public class SoundParam
{
    private SoundContent mContent;
    public SoundContent pContent { get { return mContent; } }
    private bool mAutoDestroy;
    public bool pAutoDestroy { get { return mAutoDestroy; } set { mAutoDestroy = value; } }
    private bool mLoop;
    public bool pLoop { get { return mLoop; } set { mLoop = value; } }

    public SoundParam(SoundContent content)
    {
        mContent = content;
    }
}
