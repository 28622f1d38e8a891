using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Floating tips. Each tip is logged ("[Tips] text") when shown and queued; the first in the
    /// queue is the one on screen, for SHOW_TIME seconds, then the next one.
    /// </summary>
    public class UIFloatTips
    {
        public const float SHOW_TIME = 2f;

        private List<string> mTips = new List<string>();
        private float mCurTime = 0f;

        public void Show(string text)
        {
            Debug.Log("[Tips] " + text);
            if (mTips.Count == 0)
            {
                mCurTime = 0f;
            }
            mTips.Add(text);
        }

        /// <summary>
        /// Shows the game text of key.
        /// </summary>
        public void Show_GT(string key)
        {
            Show(TextSystem.instance.pGameText.GetData(key));
        }

        /// <summary>
        /// Takes the tip on screen away; the next one shows.
        /// </summary>
        public void PopTips()
        {
            if (mTips.Count > 0)
            {
                mTips.RemoveAt(0);
                mCurTime = 0f;
            }
        }

        public void PopAllTips()
        {
            mTips.Clear();
            mCurTime = 0f;
        }

        public void DoUpdate(float deltaTime)
        {
            if (mTips.Count == 0)
            {
                return;
            }
            mCurTime += deltaTime;
            if (mCurTime >= SHOW_TIME)
            {
                PopTips();
            }
        }
    }
}
