using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;
using UI;

/// <summary>
/// Offers the trial gun after a lost mission. Accepting restarts the same mission with it
/// (LogicGame.RequestGunProbation); closing just hides the page.
/// </summary>
public class UIPGunProbation : UIPageCore
{
    private UIText mTxtGunName;
    private UIButton mBtnOK;
    private UIButton mBtnClose;

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mTxtGunName = GetChildCtrl<UIText>("TxtGunName");
        mBtnOK = GetChildCtrl<UIButton>("BtnOK");
        mBtnOK.pEventListener.onPointerClick = UIPointerClick;
        mBtnClose = GetChildCtrl<UIButton>("BtnClose");
        mBtnClose.pEventListener.onPointerClick = UIPointerClick;
    }

    protected override void OnShow()
    {
        base.OnShow();
        mTxtGunName.pText = ItemSystem.instance.GetItemInfo(LogicGame.instance.pProbationGunId).pRealName;
    }

    protected void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (mBtnOK.pGameObject == go)
        {
            Hide();
            LogicGame.instance.RequestGunProbation();
        }
        else if (mBtnClose.pGameObject == go)
        {
            AnimationHide();
        }
    }
}
