using System;
using System.Collections.Generic;

namespace UI
{
    /// <summary>
    /// Timed callbacks of the page system. Begin marks its timer as blocking the player's input
    /// on the pages (mBlock, which nothing reads here); BeginNoBlock does not. Ids start at 1, so
    /// 0 can mean "none".
    /// A timer that ends calls its callback with its userData; End drops it without a call.
    /// </summary>
    public class UIBlockOP
    {
        private class BlockItem
        {
            public uint mId;
            public float mTime;
            public Action<object> mOnFinish;
            public object mUserData;
            public bool mBlock;
        }

        private uint mNextId = 0;
        private List<BlockItem> mItems = new List<BlockItem>();

        public uint Begin(float time, Action<object> onFinish, object userData = null)
        {
            return Add(time, onFinish, userData, true);
        }

        public uint BeginNoBlock(float time, Action<object> onFinish, object userData = null)
        {
            return Add(time, onFinish, userData, false);
        }

        public void End(uint id)
        {
            for (int i = 0; i < mItems.Count; i++)
            {
                if (mItems[i].mId == id)
                {
                    mItems.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Counts every timer down; those that reach 0 are removed and called, in start order.
        /// Timers started by a callback count from the next tick.
        /// </summary>
        public void DoUpdate(float deltaTime)
        {
            List<BlockItem> items = new List<BlockItem>(mItems);
            for (int i = 0; i < items.Count; i++)
            {
                BlockItem item = items[i];
                // Ended by an earlier callback of this tick.
                if (!mItems.Contains(item))
                {
                    continue;
                }
                item.mTime -= deltaTime;
                if (item.mTime <= 0f)
                {
                    mItems.Remove(item);
                    if (item.mOnFinish != null)
                    {
                        item.mOnFinish(item.mUserData);
                    }
                }
            }
        }

        private uint Add(float time, Action<object> onFinish, object userData, bool block)
        {
            BlockItem item = new BlockItem();
            item.mId = ++mNextId;
            item.mTime = time;
            item.mOnFinish = onFinish;
            item.mUserData = userData;
            item.mBlock = block;
            mItems.Add(item);
            return item.mId;
        }
    }
}
