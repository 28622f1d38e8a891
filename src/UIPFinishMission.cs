/*
 * The finish page of a mission or endless race. SetScoreDelay stores every result in fields and
 * blanks the page at once. It then starts a non-blocking UIBlockOP timer, whose callback later
 * shows the win or lose image, the stars and the numbers. The back button hides this page, hides
 * any of four race-end pages that exist, destroys the race and switches the state. Which choose
 * screen it switches to depends on whether the mission was endless.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;
using UI;

/// <summary>
/// The finish page of a mission or an endless run. SetScoreDelay fills its texts after a delay.
/// The back button leaves the race for the mission or endless choose screen.
/// </summary>
public class UIPFinishMission : UIPageCore
{
    private UIImage mImgWin;
    private UIImage mImgLose;
    private UIImage mImgStar1;
    private UIImage mImgStar2;
    private UIImage mImgStar3;
    private UIText mTxtRank;
    private UIText mTxtCoin;
    private UIText mTxtBaseCoin;
    private UIText mTxtScore;
    private UIText mTxtCrystal;
    private UIText mTxtBaseCrystal;
    private UIText mTxtChest;
    private UIText mTxtFragment;
    private UIText mTxtBaseFragment;
    private UIButton mBtnBack;

    /// <summary>
    /// These fields hold SetScoreDelay's arguments until the delayed callback reads them. That
    /// callback runs on a later tick, not during the call.
    /// </summary>
    private bool mAnimStar;
    private bool mWin;
    private byte mStarCnt;
    private int mRank;
    private uint mCoin;
    private uint mBaseCoin;
    private uint mScore;
    private uint mCrystal;
    private uint mBaseCrystal;
    private uint mChest;
    private uint mFragment;
    private uint mBaseFragment;

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mImgWin = GetChildCtrl<UIImage>("ImgWin");
        mImgLose = GetChildCtrl<UIImage>("ImgLose");
        mImgStar1 = GetChildCtrl<UIImage>("Stars/ImgStar1");
        mImgStar2 = GetChildCtrl<UIImage>("Stars/ImgStar2");
        mImgStar3 = GetChildCtrl<UIImage>("Stars/ImgStar3");
        mTxtRank = GetChildCtrl<UIText>("TxtRank");
        mTxtCoin = GetChildCtrl<UIText>("Award/TxtCoin");
        mTxtBaseCoin = GetChildCtrl<UIText>("Award/TxtBaseCoin");
        mTxtScore = GetChildCtrl<UIText>("Award/TxtScore");
        mTxtCrystal = GetChildCtrl<UIText>("Award/TxtCrystal");
        mTxtBaseCrystal = GetChildCtrl<UIText>("Award/TxtBaseCrystal");
        mTxtChest = GetChildCtrl<UIText>("Award/TxtChest");
        mTxtFragment = GetChildCtrl<UIText>("Award/TxtFragment");
        mTxtBaseFragment = GetChildCtrl<UIText>("Award/TxtBaseFragment");

        mBtnBack = GetChildCtrl<UIButton>("BtnBack");
        // One click handler serves the page and reacts only to the back button.
        mBtnBack.pEventListener.onPointerClick = UIPointerClick;
    }

    /// <summary>
    /// The texts are cleared now and filled after delay seconds. With animStar true the earned
    /// stars play their show animation, otherwise they just appear.
    /// </summary>
    public void SetScoreDelay(float delay, bool animStar, bool win, byte starCnt, int rank, uint coin, uint baseCoin, uint score, uint crystal, uint baseCrystal, uint chest, uint fragment, uint baseFragment)
    {
        mAnimStar = animStar;
        mWin = win;
        mStarCnt = starCnt;
        mRank = rank;
        mCoin = coin;
        mBaseCoin = baseCoin;
        mScore = score;
        mCrystal = crystal;
        mBaseCrystal = baseCrystal;
        mChest = chest;
        mFragment = fragment;
        mBaseFragment = baseFragment;

        // Blanking everything first keeps a previous race's results off screen during the delay.
        mImgWin.Hide();
        mImgLose.Hide();
        mImgStar1.Hide();
        mImgStar2.Hide();
        mImgStar3.Hide();
        mTxtRank.pText = string.Empty;
        mTxtCoin.pText = string.Empty;
        mTxtBaseCoin.pText = string.Empty;
        mTxtScore.pText = string.Empty;
        mTxtCrystal.pText = string.Empty;
        mTxtBaseCrystal.pText = string.Empty;
        mTxtChest.pText = string.Empty;
        mTxtFragment.pText = string.Empty;
        mTxtBaseFragment.pText = string.Empty;

        // This is a non-blocking timer, so input stays unmarked and the back button still works
        // during the delay. The returned id is discarded, so this timer cannot be ended early
        // through End.
        UIPageSystem.instance.pBlockOP.BeginNoBlock(delay, OnBlockOPFinishToShowScore);
    }

    private void OnBlockOPFinishToShowScore(object userData)
    {
        if (mWin)
        {
            mImgWin.Show();
        }
        else
        {
            mImgLose.Show();
        }
        // Example: a starCnt of 2 shows stars 1 and 2 and hides star 3. A value of 0 shows none,
        // and any value of 3 or more shows all three.
        ShowStar(mImgStar1, mStarCnt >= 1);
        ShowStar(mImgStar2, mStarCnt >= 2);
        ShowStar(mImgStar3, mStarCnt >= 3);

        // Rank is a signed int, so it goes through ToString; the unsigned amounts use pTextUInt.
        mTxtRank.pText = mRank.ToString();
        mTxtCoin.pTextUInt = mCoin;
        mTxtBaseCoin.pTextUInt = mBaseCoin;
        mTxtScore.pTextUInt = mScore;
        mTxtCrystal.pTextUInt = mCrystal;
        mTxtBaseCrystal.pTextUInt = mBaseCrystal;
        mTxtChest.pTextUInt = mChest;
        mTxtFragment.pTextUInt = mFragment;
        mTxtBaseFragment.pTextUInt = mBaseFragment;
    }

    /// <summary>
    /// An unearned star is hidden. An earned one either plays its show animation or simply appears,
    /// depending on the animStar flag passed to SetScoreDelay.
    /// </summary>
    private void ShowStar(UIImage star, bool earned)
    {
        if (!earned)
        {
            star.Hide();
        }
        else if (mAnimStar)
        {
            star.AnimationShow();
        }
        else
        {
            star.Show();
        }
    }

    /// <summary>
    /// Leaves the race as UIPQuitTip's OK does: the pages of the race end are hidden, the race is
    /// destroyed, and the state switches to the mission or endless choose screen under UIMain.
    /// </summary>
    protected void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (mBtnBack.pGameObject == go)
        {
            Hide();
            // GetUIPage does not create pages, so a page that was never made comes back null and
            // is skipped by HidePage.
            HidePage(UIPageSystem.instance.GetUIPage<UIPMissionFailHelper>());
            HidePage(UIPageSystem.instance.GetUIPage<UIPGunProbation>());
            HidePage(UIPageSystem.instance.GetUIPage<UIPRandomReward>());
            HidePage(UIPageSystem.instance.GetUIPage<UIPGetNewFunction>());
            LogicGame.instance.mUIPage.Hide();

            // The endless flag is taken before DoDestroy, so the choice of screen comes from the
            // race that just ended.
            bool isEndless = LogicGame.instance.pCurMissionInfo.pMissionCfg.pIsEndless;
            LogicGame.instance.DoDestroy();
            if (!isEndless)
            {
                GameStateMgr.instance.ChangeToGameState("GSMissionChoose", "UIMain");
            }
            else
            {
                GameStateMgr.instance.ChangeToGameState("GSEndlessChoose", "UIMain");
            }
        }
    }

    /// <summary>
    /// A null page or one already hidden is left alone.
    /// </summary>
    private void HidePage(UIPageCore page)
    {
        if (page != null && page.pVisible)
        {
            page.Hide();
        }
    }
}
