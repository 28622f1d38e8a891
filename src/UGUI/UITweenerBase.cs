using UnityEngine;
using UGUI.Tween;

namespace UGUI
{
    /// <summary>
    /// Base of the UI tweens. A tween runs its factor from 0 to 1 (forward) or 1 to 0 (backward)
    /// over duration seconds of scaled time, while it is enabled, and disables itself at the end.
    /// groupName ties it to the PlayTween of the same name on its object or an ancestor. A tween
    /// listed in a prefab for a PlayTween group is written with enabled=false, so it waits to be
    /// played.
    /// </summary>
    public class UITweenerBase : MonoBehaviour
    {
        /// 动画持续时间
        public float duration = 1f;
        /// 动画组名
        public string groupName = string.Empty;

        private float mFactor = 0f;
        private Direction mDirection = Direction.Forward;

        protected void Update()
        {
            if (duration > 0f)
            {
                mFactor += Time.deltaTime / duration * (int)mDirection;
            }
            else
            {
                mFactor = mDirection == Direction.Forward ? 1f : 0f;
            }
            bool isFinished = mDirection == Direction.Forward ? mFactor >= 1f : mFactor <= 0f;
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, isFinished);
            if (isFinished)
            {
                enabled = false;
            }
        }

        protected virtual void OnUpdate(float factor, bool isFinished)
        {
        }

        /// <summary>
        /// Applies the value at factor (clamped to 0..1) without changing the play state.
        /// </summary>
        public void Sample(float factor, bool isFinished)
        {
            OnUpdate(Mathf.Clamp01(factor), isFinished);
        }

        /// <summary>
        /// Plays on from the current factor in the given direction.
        /// </summary>
        public void Play(bool forward)
        {
            mDirection = forward ? Direction.Forward : Direction.Reverse;
            enabled = true;
        }

        public void PlayForward()
        {
            Play(true);
        }

        /// <summary>
        /// Puts the factor at the start of the given direction (0 forward, 1 backward) and
        /// applies it.
        /// </summary>
        public void ResetToBeginning(bool forward)
        {
            mDirection = forward ? Direction.Forward : Direction.Reverse;
            mFactor = forward ? 0f : 1f;
            Sample(mFactor, false);
        }

        /// <summary>
        /// Gets or adds T on go and starts it forward from factor 0 over duration.
        /// </summary>
        public static T Begin<T>(GameObject go, float duration) where T : UITweenerBase
        {
            T comp = go.GetComponent<T>();
            if (comp == null)
            {
                comp = go.AddComponent<T>();
            }
            comp.duration = duration;
            comp.mFactor = 0f;
            comp.mDirection = Direction.Forward;
            comp.enabled = true;
            return comp;
        }
    }
}
