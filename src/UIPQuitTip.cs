using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using UGUI;

/// <summary>
/// Quit-confirmation page: OK leaves the current level and returns to a chooser state, while Cancel
/// plays the hide animation and then resumes the game.
/// </summary>
public class UIPQuitTip : UIPageCore
{
    // 按鈕
    private UIButton mBtnOk;
    private UIButton mBtnCancel;

    // -------------------------------------
    // UIUnit 的生命週期：
    // -------------------------------------

    protected override void OnCreateChild()
    {
        // Both buttons share one click handler, which tells them apart by comparing the clicked
        // GameObject.
        mBtnOk    = GetChildCtrl<UIButton>("BtnOk", true);
        mBtnOk.pEventListener.onPointerClick = UIPointerClick;

        mBtnCancel= GetChildCtrl<UIButton>("BtnCancel", true);
        mBtnCancel.pEventListener.onPointerClick = UIPointerClick;
    }

    // Button 事件
    protected  void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        // 離開、自殺
        if (mBtnOk.pGameObject == go)
        {
            // The level is torn down before PauseGame(false) and the state change; endless
            // missions return to the endless chooser, all others to the mission chooser.
            Hide();

            // UIMain 也關閉
            LogicGame.instance.mUIPage.Hide();

            // 刪除關卡資料
            LogicGame.instance.DoDestroy();

            // OnPause(false)
            LogicGame.instance.PauseGame(false);

            // 連回調卡片
            if (!LogicGame.instance.pCurMissionInfo.pMissionCfg.pIsEndless)
            {
                GameStateMgr.instance.ChangeToGameState("GSMissionChoose", "UIMain");
            }
            else
            {
                GameStateMgr.instance.ChangeToGameState("GSEndlessChoose", "UIMain");
            }
        }
	    else if (mBtnCancel.pGameObject == go)
        {
            // PauseGame(false) waits for the hide animation's callback, so the game stays paused
            // while the page animates out.
            AnimationHide(CallbackAnimationHideFinish);
        }
    }

    private void CallbackAnimationHideFinish(UIComponent uicomp)
    {
        LogicGame.instance.PauseGame(false);
    }
}
