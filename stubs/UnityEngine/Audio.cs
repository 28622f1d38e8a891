// Stand-in for Unity's AudioClip, and AudioSource: they hold their values and log what plays.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized]
        private bool mPlaying;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying
        {
            get { return mPlaying; }
        }

        public void Play()
        {
            mPlaying = clip != null;
            Debug.Log("Audio play " + (clip != null ? clip.name : "(no clip)") + (loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            mPlaying = false;
        }

        public void Pause()
        {
            mPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Debug.Log("Audio play " + (clip != null ? clip.name : "(no clip)"));
        }
    }
}
