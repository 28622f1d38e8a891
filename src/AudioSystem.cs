/// <summary>
/// Music and sounds. Blocking (SetBlock(All), e.g. while an ad plays) silences both until
/// SetBlock(None).
/// </summary>
public class AudioSystem
{
    private static AudioSystem mInstance;
    public static AudioSystem instance { get { if (mInstance == null) mInstance = new AudioSystem(); return mInstance; } }

    private BGMusicPlayer mBGMusic = new BGMusicPlayer();
    public BGMusicPlayer pBGMusic { get { return mBGMusic; } }
    private SoundPlayer mSound = new SoundPlayer();
    public SoundPlayer pSound { get { return mSound; } }

    private ESoundBlockType mBlockType = ESoundBlockType.None;
    public bool pIsBlocked { get { return mBlockType == ESoundBlockType.All; } }

    public void SetBlock(ESoundBlockType type)
    {
        mBlockType = type;
    }
}
