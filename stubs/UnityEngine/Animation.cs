// Stand-in for Unity's legacy Animation, AnimationState, WrapMode, ParticleSystem and ParticleEmitter:
// they hold their values and log what starts playing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        ClampForever = 8
    }

    public sealed class AnimationState
    {
        public string name { get; set; }
        public WrapMode wrapMode { get; set; }
        public float time { get; set; }
    }

    public sealed class Animation : Behaviour
    {
        private Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
        [NonSerialized]
        private string mPlaying;

        /// <summary>
        /// Any name gets a new state here, created and stored on first use; Unity's indexer returns
        /// null for a clip the Animation does not have.
        /// </summary>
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

        /// <summary>
        /// No blending happens: the clip's time is reset to zero at once and the change is logged,
        /// while Unity fades the clip in over a fade length.
        /// </summary>
        public void CrossFade(string animation)
        {
            StartClip(animation);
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

        public void Play(bool withChildren)
        {
            SetPlaying(withChildren, true);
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
