using UnityEngine;

/// <summary>
/// Game sounds. Nothing is heard: each sound played logs one line unless sounds are blocked.
/// </summary>
public class SoundPlayer
{
    public ObjSound CreateSound(SoundParam param)
    {
        return new ObjSound(param);
    }

    public void PlayGameSound(string name)
    {
        if (!AudioSystem.instance.pIsBlocked)
        {
            Debug.Log("[Sound] play " + name);
        }
    }

    /// <summary>
    /// Plays the sounds that an effect object carries in its children.
    /// </summary>
    public void PlaySoundInChildren(Transform root, ESoundType type)
    {
        if (!AudioSystem.instance.pIsBlocked)
        {
            Debug.Log("[Sound] play sounds of " + root.name);
        }
    }
}
