using UnityEngine;

/// <summary>
/// A sound object made by SoundPlayer.CreateSound (an engine or drift sound). Nothing is heard:
/// Play, and Stop of a playing sound, log one line each unless sounds are blocked; pitch and loop hold their values.
/// </summary>
public class ObjSound
{
    private SoundParam mParam;
    public string pName { get { return mParam.pContent.pName; } }

    private float mPitch = 1f;
    public float pPitch { get { return mPitch; } set { mPitch = value; } }
    private bool mLoop;
    public bool pLoop { get { return mLoop; } set { mLoop = value; } }
    private bool mIsPlaying;
    public bool pIsPlaying { get { return mIsPlaying; } }

    public ObjSound(SoundParam param)
    {
        mParam = param;
        mLoop = param.pLoop;
    }

    public void Play()
    {
        mIsPlaying = true;
        if (!AudioSystem.instance.pIsBlocked)
        {
            Debug.Log("[Sound] play " + pName);
        }
    }

    public void Stop()
    {
        if (!mIsPlaying)
        {
            return;
        }
        mIsPlaying = false;
        if (!AudioSystem.instance.pIsBlocked)
        {
            Debug.Log("[Sound] stop " + pName);
        }
    }
}
