using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;
using UI;

/// <summary>
/// The gift page that LogicGiftSystem.ShowGiftPage opens: the Revive gift when the host dies, the
/// Prop gift when an item button has none left. Both come while the game is paused. Buy asks
/// LogicGiftSystem.BuyGift (a paid Revive revives there); close gives up a Revive, ending the
/// mission as a loss, and unpauses.
/// </summary>
public class UIPGift : UIPageCore
{
    private UIText mTxtTitle;
    private UIText mTxtDesc;
    private UIButton mBtnBuy;
    private UIText mTxtBuy;
    private UIButton mBtnClose;

    private EGiftID mGift1 = EGiftID.None;
    private EGiftID mGift2 = EGiftID.None;

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mTxtTitle = GetChildCtrl<UIText>("TxtTitle");
        mTxtDesc = GetChildCtrl<UIText>("TxtDesc");
        mBtnBuy = GetChildCtrl<UIButton>("BtnBuy");
        mBtnBuy.pEventListener.onPointerClick = UIPointerClick;
        mTxtBuy = GetChildCtrl<UIText>("BtnBuy/Text");
        mBtnClose = GetChildCtrl<UIButton>("BtnClose");
        mBtnClose.pEventListener.onPointerClick = UIPointerClick;
    }

    /// <summary>
    /// The page offers gift1; gift2 is kept but every caller passes None.
    /// </summary>
    public void SetGift(EGiftID gift1, EGiftID gift2)
    {
        mGift1 = gift1;
        mGift2 = gift2;
        if (gift1 == EGiftID.Revive)
        {
            mTxtTitle.pText = TextSystem.instance.pGameText.GetData("ReLive.Buy");
            mTxtDesc.pText = TextSystem.instance.pGameText.GetData("ReLive.Buy.Desc");
            mTxtBuy.pText = TextSystem.instance.pGameText.GetData("ReLive.Buy.Buy");
        }
        else
        {
            mTxtTitle.pText = TextSystem.instance.pGameText.GetData("Gift." + gift1);
            mTxtDesc.pText = TextSystem.instance.pGameText.GetData("Gift." + gift1 + ".Desc");
            mTxtBuy.pText = TextSystem.instance.pGameText.GetData("Gift." + gift1 + ".Buy");
        }
    }

    protected void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (mBtnBuy.pGameObject == go)
        {
            // An unpaid purchase leaves the page open, so the player can still close it.
            if (LogicGiftSystem.instance.BuyGift(mGift1))
            {
                Hide();
                if (mGift1 == EGiftID.Prop)
                {
                    LogicGame.instance.PauseGame(false);
                }
            }
        }
        else if (mBtnClose.pGameObject == go)
        {
            Hide();
            if (mGift1 == EGiftID.Revive)
            {
                // Giving up the revive, as the revive dialog's give-up button (LogicGame.OnSysMsgDlg,
                // button 5) does.
                LogicGame.instance.pIsReLiveUI = false;
                if (!LogicGame.instance.pCurMissionInfo.pMissionCfg.pIsEndless)
                {
                    LogicGame.instance.FinishGame(false);
                }
                else
                {
                    LogicGame.instance.FinishEndless();
                }
                LogicGame.instance.PauseGame(false);
            }
            else if (mGift1 == EGiftID.Prop)
            {
                LogicGame.instance.PauseGame(false);
            }
        }
    }
}
