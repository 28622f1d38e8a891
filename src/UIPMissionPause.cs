using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;
using UI;

/// <summary>
/// The pause page that the HUD's pause button opens (the game is already paused). Continue
/// unpauses and hides it; quit hides it and opens UIPQuitTip, which keeps the game paused until
/// its own buttons decide.
/// </summary>
public class UIPMissionPause : UIPageCore
{
    private UIButton mBtnContinue;
    private UIButton mBtnQuit;

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mBtnContinue = GetChildCtrl<UIButton>("BtnContinue");
        mBtnContinue.pEventListener.onPointerClick = UIPointerClick;
        mBtnQuit = GetChildCtrl<UIButton>("BtnQuit");
        mBtnQuit.pEventListener.onPointerClick = UIPointerClick;
    }

    protected void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (mBtnContinue.pGameObject == go)
        {
            LogicGame.instance.PauseGame(false);
            AnimationHide();
        }
        else if (mBtnQuit.pGameObject == go)
        {
            Hide();
            UIPQuitTip page = UIPageSystem.instance.CreateAndGetUIPage<UIPQuitTip>();
            if (page != null)
            {
                page.AnimationShow();
            }
        }
    }
}
