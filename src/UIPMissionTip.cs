using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;
using UI;

/// <summary>
/// The race mode's tip, shown before a mode's first race. Its OK button hides it; pHideFun runs
/// once when the page hides (LogicGame sets it to Show321GO).
/// </summary>
public class UIPMissionTip : UIPageCore
{
    private Func<int> mHideFun;
    public Func<int> pHideFun { get { return mHideFun; } set { mHideFun = value; } }

    private UIText mTxtTitle;
    private UIButton mBtnOK;

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mTxtTitle = GetChildCtrl<UIText>("TxtTitle");
        mBtnOK = GetChildCtrl<UIButton>("BtnOK");
        mBtnOK.pEventListener.onPointerClick = UIPointerClick;
    }

    protected override void OnShow()
    {
        base.OnShow();
        switch (LogicGame.instance.pCurMissionInfo.pMissionCfg.pRealRaceMode)
        {
            case ERaceMode.TaoTaiSaiMode:
                mTxtTitle.pText = TextSystem.instance.pGameText.GetData("Mission.TaoTaiSai.Text");
                break;
            case ERaceMode.XianShiSaiMode:
                mTxtTitle.pText = TextSystem.instance.pGameText.GetData("Mission.XianShiSai.Text");
                break;
            case ERaceMode.DuiKangSaiMode:
                mTxtTitle.pText = TextSystem.instance.pGameText.GetData("Mission.DuiKangSai.Text");
                break;
            case ERaceMode.TiaoZhanSaiMode:
                mTxtTitle.pText = TextSystem.instance.pGameText.GetData("Mission.TiaoZhanSai.Text");
                break;
            default:
                mTxtTitle.pText = TextSystem.instance.pGameText.GetData("Mission.JingSuSai.Text");
                break;
        }
    }

    /// <summary>
    /// The callback is cleared before it runs, so a later hide does not run it again.
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();
        if (mHideFun != null)
        {
            Func<int> hideFun = mHideFun;
            mHideFun = null;
            hideFun();
        }
    }

    protected void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (mBtnOK.pGameObject == go)
        {
            AnimationHide();
        }
    }
}
