/*
 * Animates a number shown in a UIText, driven by UITweenerBase's factor. Begin starts the count
 * from whatever the text shows now. Each base Update then calls OnUpdate, which writes the rounded
 * blend of from and to back into the text.
 */
using UnityEngine;

namespace UGUI
{
    /// 数字滚动
    [AddComponentMenu("UI动画/数字滚动")]
    public class UITweenNumberCounter : UITweenerBase
    {
        /// 开始数值
        public uint from = 0;
        /// 结束数值
        public uint to = 0;

        UIText mText;

        public UIText cachedText
        {
            get
            {
                // The UIText is found or added on first use, so value never reads a missing
                // component.
                if (mText == null)
                {
                    mText = GetComponent<UIText>();
                    if (mText == null)
                    {
                        mText = gameObject.AddComponent<UIText>();
                    }
                }
                return mText;
            }
        }

        public uint value
        {
            get { return cachedText.pTextUInt; }
            set { cachedText.pTextUInt = value; }
        }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            // Example: from 10, to 15, factor 0.5 gives 12.5, and Mathf.Round returns the even 12.
            // A to below from counts down.
            value = (uint)Mathf.Round(from * (1f - factor) + to * factor);
        }

        /// 开始数字滚动, 从当前显示的数值滚到 to
        public static UITweenNumberCounter Begin(GameObject go, float duration, uint to)
        {
            UITweenNumberCounter comp = UITweenerBase.Begin<UITweenNumberCounter>(go, duration);
            // This is read from the text before to is set, so the count continues from the shown
            // number.
            comp.from = comp.value;
            comp.to = to;

            // A zero duration applies the end value at once instead of waiting for the next
            // Update.
            if (duration <= 0f)
            {
                comp.Sample(1f, true);
                comp.enabled = false;
            }
            return comp;
        }
    }
}
