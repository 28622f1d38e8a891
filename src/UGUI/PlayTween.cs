using System.Collections.Generic;
using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// Plays a group of UITween* components: those on this object and its descendants whose
    /// groupName equals this one's. An object may carry several PlayTweens, found by group name
    /// or by their order on the object.
    /// </summary>
    [AddComponentMenu("UI动画/播放动画组")]
    public class PlayTween : MonoBehaviour
    {
        /// 动画组名
        public string groupName = string.Empty;

        /// <summary>
        /// The PlayTween of group name on trans, or null.
        /// </summary>
        public static PlayTween GetPlayTween(Transform trans, string name)
        {
            PlayTween[] plays = trans.gameObject.GetComponents<PlayTween>();
            for (int i = 0; i < plays.Length; i++)
            {
                if (IsSameGroup(plays[i].groupName, name))
                {
                    return plays[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The index-th PlayTween on trans, or null.
        /// </summary>
        public static PlayTween GetPlayTween(Transform trans, int index)
        {
            PlayTween[] plays = trans.gameObject.GetComponents<PlayTween>();
            if (index >= 0 && index < plays.Length)
            {
                return plays[index];
            }
            return null;
        }

        /// <summary>
        /// Restarts every tween of the group from the start of the direction.
        /// </summary>
        public void Play(bool forward)
        {
            List<UITweenerBase> tweens = GetTweens();
            for (int i = 0; i < tweens.Count; i++)
            {
                tweens[i].ResetToBeginning(forward);
                tweens[i].Play(forward);
            }
        }

        /// <summary>
        /// Stops the group's tweens where they are.
        /// </summary>
        public void Stop()
        {
            List<UITweenerBase> tweens = GetTweens();
            for (int i = 0; i < tweens.Count; i++)
            {
                tweens[i].enabled = false;
            }
        }

        public bool IsPlaying()
        {
            List<UITweenerBase> tweens = GetTweens();
            for (int i = 0; i < tweens.Count; i++)
            {
                if (tweens[i].enabled)
                {
                    return true;
                }
            }
            return false;
        }

        public void ResetToBeginning(bool forward)
        {
            List<UITweenerBase> tweens = GetTweens();
            for (int i = 0; i < tweens.Count; i++)
            {
                tweens[i].ResetToBeginning(forward);
            }
        }

        private List<UITweenerBase> GetTweens()
        {
            List<UITweenerBase> tweens = new List<UITweenerBase>();
            CollectTweens(transform, tweens);
            return tweens;
        }

        private void CollectTweens(Transform trans, List<UITweenerBase> tweens)
        {
            UITweenerBase[] comps = trans.gameObject.GetComponents<UITweenerBase>();
            for (int i = 0; i < comps.Length; i++)
            {
                if (IsSameGroup(comps[i].groupName, groupName))
                {
                    tweens.Add(comps[i]);
                }
            }
            for (int i = 0; i < trans.childCount; i++)
            {
                CollectTweens(trans.GetChild(i), tweens);
            }
        }

        private static bool IsSameGroup(string a, string b)
        {
            return (a ?? string.Empty) == (b ?? string.Empty);
        }
    }
}
