using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;
using UI;

/// <summary>
/// Tells the player what a won mission unlocked. Each AddInfo adds one entry and shows the page;
/// the content text lists every entry, one a line. The close button hides the page and clears
/// the list.
/// </summary>
public class UIPGetNewFunction : UIPageCore
{
    private UIText mTxtTitle;
    private UIText mTxtContent;
    private UIButton mBtnClose;
    private List<string> mContents = new List<string>();

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mTxtTitle = GetChildCtrl<UIText>("TxtTitle");
        mTxtContent = GetChildCtrl<UIText>("TxtContent");
        mBtnClose = GetChildCtrl<UIButton>("BtnClose");
        mBtnClose.pEventListener.onPointerClick = UIPointerClick;
    }

    public void AddInfo(string title, string content)
    {
        mContents.Add(content);
        mTxtTitle.pText = title;
        mTxtContent.pText = string.Join("\n", mContents);
        if (!pVisible)
        {
            AnimationShow();
        }
    }

    protected void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (mBtnClose.pGameObject == go)
        {
            mContents.Clear();
            AnimationHide();
        }
    }
}
