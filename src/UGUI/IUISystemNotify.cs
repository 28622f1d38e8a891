/*
 * Contracts for a callback run before a page is deleted, and for a factory that creates system
 * tips pages.
 */
using UnityEngine;

namespace UGUI
{
    public interface IUISystemNotify
    {
        void OnBeforePageDelete(UIPageCore pageCore);
    }

    public interface IUITipsFactory
    {
        UITipsPageCore CreateAndGetSysTipsPage();
    }
}
