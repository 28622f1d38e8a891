using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;
using UI;

/// <summary>
/// The first-race teaching page: it tells how to steer in the current control mode. Its close
/// button hides it and hands on to LogicGame.After_Talk, which starts the countdown.
/// </summary>
public class UIPFirstGameTeach : UIPageCore
{
    private UIText mTxtDesc;
    private UIButton mBtnClose;

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mTxtDesc = GetChildCtrl<UIText>("TxtDesc");
        mBtnClose = GetChildCtrl<UIButton>("BtnClose");
        mBtnClose.pEventListener.onPointerClick = UIPointerClick;
    }

    protected override void OnShow()
    {
        base.OnShow();
        if (LogicGame.GetCtrMode() == 0)
        {
            mTxtDesc.pText = TextSystem.instance.pGameText.GetData("Gravity.Desc");
        }
        else
        {
            mTxtDesc.pText = TextSystem.instance.pGameText.GetData("Touch.Desc");
        }
    }

    protected void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (mBtnClose.pGameObject == go)
        {
            Hide();
            LogicGame.instance.After_Talk(null);
        }
    }
}
