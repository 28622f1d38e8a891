/*
 * Pairs a page's UI game object with its UIPageCore, so both can be passed around as one value.
 * The generic form keeps the concrete page type T, so GetPageCore hands it back without a cast.
 * Both forms are fixed at construction and expose getters only.
 */
using UnityEngine;

namespace UGUI
{
    public class CreatePageCoreData
    {
        private UIObjGameObject mPageObj;
        private UIPageCore mPageCore;

        public CreatePageCoreData(UIObjGameObject pageObj, UIPageCore pageCore)
        {
            mPageObj = pageObj;
            mPageCore = pageCore;
        }

        public UIObjGameObject GetPageObj()
        {
            return mPageObj;
        }

        public UIPageCore GetPageCore()
        {
            return mPageCore;
        }


    };

    public class CreatePageCoreData<T> where T : UIPageCore
    {
        private UIObjGameObject mPageObj;
        private T mPageCore;

        public CreatePageCoreData(UIObjGameObject pageObj, T pageCore)
        {
            mPageObj = pageObj;
            mPageCore = pageCore;
        }

        public UIObjGameObject GetPageObj()
        {
            return mPageObj;
        }

        public T GetPageCore()
        {
            return mPageCore;
        }


    };
}
