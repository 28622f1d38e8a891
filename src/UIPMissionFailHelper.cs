/*
 * Shows the options offered after a failed mission and sends the player to another game state.
 * OnCreateChild finds four buttons under Img_Bg and routes all their clicks to UIPointerClick.
 * Close only plays the hide animation. The three other buttons hide the game's UI page, this page
 * and any UIPFinishMission page, then start a 1.0 pBlockOP. Its callback starts a second 0.3
 * pBlockOP that carries a game-state name to OnBlockOPFinishToChangeGS.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UI;
using UGUI;

public class UIPMissionFailHelper : UIPageCore
{
    /// <summary>
    /// Set in OnCreateChild; any of these can stay null when its child is missing, and every use
    /// checks for that.
    /// </summary>
    UIButton mBtn_back;
    UIButton mBtn1;
    UIButton mBtn2;
    UIButton mBtn3;

    public UIPMissionFailHelper()
    {

    }

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mBtn_back = this.GetChildCtrl<UIButton>("Img_Bg/Btn_Close");
        mBtn1 = this.GetChildCtrl<UIButton>("Img_Bg/Btn1");
        mBtn2 = this.GetChildCtrl<UIButton>("Img_Bg/Btn2");
        mBtn3 = this.GetChildCtrl<UIButton>("Img_Bg/Btn3");

        if (mBtn_back != null)
        {
            // Plain assignment replaces any click listener set earlier on this button rather than
            // adding to it.
            mBtn_back.pEventListener.onPointerClick = UIPointerClick;
        }

        if (mBtn1 != null)
        {
            mBtn1.pEventListener.onPointerClick = UIPointerClick;
        }

        if (mBtn2 != null)
        {
            mBtn2.pEventListener.onPointerClick = UIPointerClick;
        }

        if (mBtn3 != null)
        {
            mBtn3.pEventListener.onPointerClick = UIPointerClick;
        }
    }


    /// <summary>
    /// All four buttons share this handler and are told apart by comparing the clicked GameObject;
    /// a button absent from the prefab is skipped.
    /// </summary>
    protected void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (mBtn_back != null && mBtn_back.pGameObject == go)
        {
            AnimationHide();
        }

        if (mBtn1 != null && mBtn1.pGameObject == go)
        {
            // Each redirect hides the pages first, then picks its destination only through the
            // callback given to Begin.
            LogicGame.instance.mUIPage.Hide();
            Hide();

            UIPFinishMission FinishMission = UIPageSystem.instance.GetUIPage<UIPFinishMission>();
            if (FinishMission != null)
            {
                FinishMission.AnimationHide();
            }

            UIPageSystem.instance.pBlockOP.Begin(1.0f, OnBlockOPFinishToGunChoose);
        }

        if (mBtn2 != null && mBtn2.pGameObject == go)
        {
            LogicGame.instance.mUIPage.Hide();
            Hide();
            UIPFinishMission FinishMission = UIPageSystem.instance.GetUIPage<UIPFinishMission>();
            if (FinishMission != null)
            {
                FinishMission.AnimationHide();
            }

            UIPageSystem.instance.pBlockOP.Begin(1.0f, OnBlockOPFinishToCharacterChoose);
        }

        if (mBtn3 != null && mBtn3.pGameObject == go)
        {
            // The skill route is locked below mission 11: a nearest mission id of 10 shows the tip
            // and keeps the page open, while 11 proceeds.
            if (11 <= PlayerArchiveMgr.instance.GetNearestMissionId())
            {
                LogicGame.instance.mUIPage.Hide();
                Hide();
                UIPFinishMission FinishMission = UIPageSystem.instance.GetUIPage<UIPFinishMission>();
                if (FinishMission != null)
                {
                    FinishMission.AnimationHide();
                }

                UIPageSystem.instance.pBlockOP.Begin(1.0f, OnBlockOPFinishToSkill);
            }
            else
            {
                UIPageSystem.instance.pFloatTips.Show_GT("FailMisssionHelper.TipsLock");
            }
        }
    }

    /// <summary>
    /// userData is the state name passed by the 0.3 Begin calls below. The game logic is destroyed
    /// before the switch, and "UIMain" is passed as the second argument.
    /// </summary>
    void OnBlockOPFinishToChangeGS(object userData)
    {
        LogicGame.instance.DoDestroy();
        string str = userData as string;
        GameStateMgr.instance.ChangeToGameState(str, "UIMain");
    }

    void OnBlockOPFinishToGunChoose(object userData)
    {
        // The userData of this first callback is ignored; only the state name passed here reaches
        // the state change.
        string str = "GSGunChoose";

        UIPageSystem.instance.pBlockOP.Begin(0.3f, OnBlockOPFinishToChangeGS, str);
    }

    void OnBlockOPFinishToCharacterChoose(object userData)
    {
        string str = "GSCharacterChoose";

        UIPageSystem.instance.pBlockOP.Begin(0.3f, OnBlockOPFinishToChangeGS, str);
    }

    void OnBlockOPFinishToSkill(object userData)
    {
        string str = "GSSkill";

        UIPageSystem.instance.pBlockOP.Begin(0.3f, OnBlockOPFinishToChangeGS, str);
    }
}
