using UnityEngine;

/// <summary>
/// Background music. Nothing is heard: Play and Atom_StopFade log one line each unless sounds are
/// blocked; the current music name is held.
/// </summary>
public class BGMusicPlayer
{
    private string mCurMusic = string.Empty;
    private bool mIsPlaying;

    public void Play(string name)
    {
        mCurMusic = name;
        mIsPlaying = true;
        if (!AudioSystem.instance.pIsBlocked)
        {
            Debug.Log("[Music] play " + name);
        }
    }

    /// <summary>
    /// Fades the current music out and stops it.
    /// </summary>
    public void Atom_StopFade()
    {
        if (!mIsPlaying)
        {
            return;
        }
        mIsPlaying = false;
        if (!AudioSystem.instance.pIsBlocked)
        {
            Debug.Log("[Music] stop " + mCurMusic);
        }
    }
}
