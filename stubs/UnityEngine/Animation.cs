// Stand-in for Unity's legacy Animation, AnimationState, WrapMode, ParticleSystem and ParticleEmitter:
// they hold their values and log what starts playing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public sealed class AnimationState
    {
        public string name { get; set; }
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
    }

    public sealed class Animation : Behaviour
    {
        private Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
        [NonSerialized]
        private string mPlaying;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!mStates.TryGetValue(name, out state))
                {
                    state = new AnimationState();
                    state.name = name;
                    mStates[name] = state;
                }
                return state;
            }
        }

        public bool isPlaying
        {
            get { return mPlaying != null; }
        }

        public bool IsPlaying(string name)
        {
            return mPlaying == name;
        }

        public bool Play(string animation)
        {
            StartClip(animation);
            return true;
        }

        public void CrossFade(string animation)
        {
            StartClip(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            StartClip(animation);
        }

        public void Stop()
        {
            mPlaying = null;
        }

        private void StartClip(string animation)
        {
            if (mPlaying == animation) return;
            mPlaying = animation;
            this[animation].time = 0f;
            Debug.Log("Animation " + name + ": " + animation);
        }
    }

    public sealed class ParticleSystem : Component
    {
        [NonSerialized]
        private bool mPlaying;

        public bool isPlaying
        {
            get { return mPlaying; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            SetPlaying(withChildren, true);
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            SetPlaying(withChildren, false);
        }

        private void SetPlaying(bool withChildren, bool playing)
        {
            if (playing && !mPlaying) Debug.Log("ParticleSystem " + name + ": play");
            mPlaying = playing;
            if (!withChildren) return;
            foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>(true))
            {
                if (ps != this) ps.SetPlaying(false, playing);
            }
        }
    }

    public sealed class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }
}
