/*
 * Carries an optional callback and a lazily created parameter table to a page at creation time.
 * InvokeOnBeforeInitPage passes the page and the table to the callback, and does nothing if no
 * callback is set.
 */
using System.Collections;

namespace UGUI
{
    public class CreatePageNotify
    {
        public delegate void BeforeInit(UIPageCore page, Hashtable param);
        BeforeInit mOnBeforeInitPage;
        Hashtable mParam;
        public CreatePageNotify()
        {
            mOnBeforeInitPage = null;
            mParam = null;
        }

        public void SetOnBeforeInitPage(BeforeInit fun)
        {
            mOnBeforeInitPage = fun;
        }

        public void InvokeOnBeforeInitPage(UIPageCore pageCore)
        {
            if (mOnBeforeInitPage != null)
            {
                // The table is null here unless CreateAndGetParamTable was called first.
                mOnBeforeInitPage(pageCore, mParam);
            }
        }

        public Hashtable CreateAndGetParamTable()
        {
            // Created once, then the same instance is returned each time, so callers fill it
            // before the invoke.
            if (mParam == null)
            {
                mParam = new Hashtable();
            }
            return mParam;
        }
    }
}
