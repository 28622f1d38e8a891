using System;
using System.Collections.Generic;
using UnityEngine;
using UGUI;

namespace UI
{
    /// <summary>
    /// The game's pages. A page T is made from the prefab at DwzUI/Page/T/T under the 2D page
    /// root, once, and kept until deleted. DoUpdate ticks the block timers, the float tips and
    /// every visible page.
    /// </summary>
    public class UIPageSystem : IUISystemNotify
    {
        private static UIPageSystem mInstance;
        public static UIPageSystem instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new UIPageSystem();
                }
                return mInstance;
            }
        }

        private Dictionary<Type, CreatePageCoreData> mPages = new Dictionary<Type, CreatePageCoreData>();
        private UIBlockOP mBlockOP = new UIBlockOP();
        private UIFloatTips mFloatTips = new UIFloatTips();

        public UIPageSystem()
        {
            UISystem.SetNotify(this);
        }

        public UIBlockOP pBlockOP
        {
            get { return mBlockOP; }
        }

        public UIFloatTips pFloatTips
        {
            get { return mFloatTips; }
        }

        /// <summary>
        /// Returns the page T, making it (hidden) if there is none. notify's callback runs before
        /// the page's OnCreateChild.
        /// </summary>
        public T CreateAndGetUIPage<T>(CreatePageNotify notify = null) where T : UIPageCore
        {
            T page = GetUIPage<T>();
            if (page != null)
            {
                return page;
            }
            string name = typeof(T).Name;
            CreatePageCoreData<T> data = UISystem.CreatePage<T>("DwzUI/Page/" + name + "/" + name, name, notify);
            mPages[typeof(T)] = new CreatePageCoreData(data.GetPageObj(), data.GetPageCore());
            return data.GetPageCore();
        }

        public T GetUIPage<T>() where T : UIPageCore
        {
            CreatePageCoreData data;
            if (mPages.TryGetValue(typeof(T), out data))
            {
                if (data.GetPageCore() != null)
                {
                    return data.GetPageCore() as T;
                }
                mPages.Remove(typeof(T));
            }
            return null;
        }

        public void DeleteUIPage(UIPageCore page)
        {
            UISystem.DeletePage(page);
        }

        public void OnBeforePageDelete(UIPageCore pageCore)
        {
            mPages.Remove(pageCore.GetType());
        }

        public void DoUpdate(float deltaTime)
        {
            mBlockOP.DoUpdate(deltaTime);
            mFloatTips.DoUpdate(deltaTime);

            List<UIPageCore> pages = new List<UIPageCore>();
            foreach (CreatePageCoreData data in mPages.Values)
            {
                pages.Add(data.GetPageCore());
            }
            for (int i = 0; i < pages.Count; i++)
            {
                if (pages[i] != null && pages[i].pVisible)
                {
                    pages[i].DoTick(deltaTime);
                }
            }
        }
    }
}
