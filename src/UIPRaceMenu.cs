/*
 * Drives the in-race heads-up display: it caches its child widgets once, then other game code
 * pushes race state into it through the Refresh, Show and Hide methods (speed, coins, laps,
 * ranking, timers, progress markers, distance, prop counts). OnTick runs every frame. In touch
 * mode it turns held left and right touch zones into LogicGame's steering axis, and once the race
 * has started it moves the world-anchored tips (pet skill, picked-up prop, defense) to follow
 * their targets on screen. Player and enemy HP bars are built from prefabs by initHpTips and
 * initEnemyHpTips and must exist before their Update methods run, which find them again by
 * generated name. Clicks on the prop, pause and control-mode buttons all go through
 * UIPointerClick, which spends archived items or opens the gift page, and persists the control
 * mode.
 */
using Logic;
using UGUI;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using Game;
using UI;

/// <summary>
/// A page whose child lookups happen in OnCreateChild, so every cached field below is null until
/// the page system has created the page's children.
/// </summary>
public class UIPRaceMenu : UIPageCore {
    /// <summary>
    /// Groups the parts of one HP tip under a single object; the methods below track tips through
    /// separate fields instead.
    /// </summary>
    private class HpTips
    {
        public UIText mTxt;
        public UIImage mBG;
        public UISlider mHpSlider;
        public Vector3 m_Pos;
        public RectTransform Rect;
    }
    /// <summary>
    /// Number of enemy HP tip prefabs created so far; it also supplies the numeric suffix in each
    /// tip's name ("EnemyHpTips1", "EnemyHpTips2", ...), which UpdateEnemyHpTipsPos and
    /// HideEnemyHpTips rebuild to find them.
    /// </summary>
    public uint pEHpTipsCnt = 0;
    #region cached components
    private UIImage mImgLTip;
    private UIImage mImgRTip;
    private UIImage mImgLTouch;
    private UIImage mImgRTouch;
    private UIImage mImgCtrMode;
    private UIImage mImgJLDS;
    private UIText mTxtJLDS;
    private UIControl mCtrRaceProgress;
    /// <summary>
    /// Tracks which colour RefreshDisFromMatchUI last set, so the colour is only assigned when the
    /// distance changes sign instead of on every refresh.
    /// </summary>
    private bool mIsJLDSTxtColorRed = true;
    private UIImage mHostFlag;
    private UIImage mAIFlag1;
    private UIImage mAIFlag2;
    private UIImage mAIFlag3;
    private UIImage mAIFlag4;
    private UIImage mAIFlag5;
    private UIImage mImgTimeBg;
    private UIText mTxtTime;
    private UIImage mImgRankTip;
    private UIImage mImgLastRound;
    private UIControl CtrlTaotaiTips;
    private UIImage mImgTaotaiTips;
    private UIImage mImgTaotaiRank;
    private UIImage mImgPetSkillTip;
    private UIText mTxtPetSkillTip;
    private UIText mTxtCoin;
    private UIText mTxtSpeed;
    private UIControl mTimeUnit;
    private UIText mTxtLapTime;
    private UIText mTxtLap;
    /// <summary>
    /// Suffix appended after the current lap number, built by SetLapTotalCntAndUI as three spaces
    /// plus the total (or a dash).
    /// </summary>
    private string mTotalLapCntStr = string.Empty;
    private UIText mTxtRanking;
    private UIText mTxtLimitTime;
    private UIText mTxtLimitTimeTaotaisai;
    private UIText mTxtRaceMode;
    private UIImage mImgWrongSide;
    private UIButton mBtnN2o;
    private UIButton mBtnMafengwo;
    private UIButton mBtnYinshen;
    private UIButton mBtnHudun;
    private UIText mNo2Cnt;
    private UIText mMafengwoCnt;
    private UIText mYinshenCnt;
    private UIText mHudunCnt;
    private UIControl mEndlessScoreCtrl;
    private UIText mTxtEndlessScore;
    private UIControl mGetPropTipsCtrl;
    private UIImage mGetPropTipsImg;
    private UIText mGetPropTipsTxt;
    private UIControl mUsePropTipsCtrl;
    private UIImage mUsePropTipsImg;
    public UIImage pImgCtrMode
    {
        get { return mImgCtrMode; }
        set { mImgCtrMode = value; }
    }


    public UIButton pBtnN2o
    {
        get { return mBtnN2o; }
        set { mBtnN2o = value; }
    }
    public UIButton pBtnMafengwo
    {
        get { return mBtnMafengwo; }
        set { mBtnMafengwo = value; }
    }
    public UIButton pBtnYinshen
    {
        get { return mBtnYinshen; }
        set { mBtnYinshen = value; }
    }
    public UIButton pBtnHudun
    {
        get { return mBtnHudun; }
        set { mBtnHudun = value; }
    }
    private UIControl mDefenseImg;
    private UIButton mBtnPause;
    private UIControl mHpTip_BG;
    private UIControl mHpTip;
    private UISlider mHpSlider;
    private UIControl mEHpTip;
    private UISlider mEHpSlider;
    private UIImage mPropItem;
    public UIImage pPropItem
    {
        get { return mPropItem; }
        set { mPropItem = value; }
    }

    #endregion

    #region interface of UIPageCore

    /// <summary>
    /// Every lookup uses a path under this page's hierarchy, so renaming a child in the prefab
    /// breaks the matching line here. Widgets that belong only to some race modes or only to events
    /// start hidden, and the counters get placeholder text until the first Refresh call.
    /// </summary>
    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mHpTip_BG = GetChildCtrl<UIControl>("HpTips_BG");
        mImgLTip = GetChildCtrl<UIImage>("ImgL");
        mImgRTip = GetChildCtrl<UIImage>("ImgR");
        mImgLTouch = GetChildCtrl<UIImage>("ImgLTouch");
		// The two touch zones use down/up events rather than click so OnTick can keep steering for
		// as long as a finger stays down.
		mImgLTouch.pEventListener.onPointerDown = UIPointerDown;
		mImgLTouch.pEventListener.onPointerUp = UIPointerUp;
        mImgRTouch = GetChildCtrl<UIImage>("ImgRTouch");
        mImgRTouch.pEventListener.onPointerDown = UIPointerDown;
        mImgRTouch.pEventListener.onPointerUp = UIPointerUp;

        mGetPropTipsCtrl = GetChildCtrl<UIControl>("GetPropTips");
        mGetPropTipsCtrl.Hide();
        mGetPropTipsImg = GetChildCtrl<UIImage>("GetPropTips/Image");
        mGetPropTipsTxt = GetChildCtrl<UIText>("GetPropTips/Text");
        mDefenseImg = GetChildCtrl<UIControl>("Defense");
        mDefenseImg.Hide();

        mUsePropTipsCtrl = GetChildCtrl<UIControl>("UsePropTips");
        mUsePropTipsCtrl.Hide();
        mUsePropTipsImg = GetChildCtrl<UIImage>("UsePropTips/Image");

        mImgRankTip = GetChildCtrl<UIImage>("ImgRankTip");
        mImgPetSkillTip = GetChildCtrl<UIImage>("ImgPetSkillTip");
        mTxtPetSkillTip = GetChildCtrl<UIText>("ImgPetSkillTip/TxtTip");
        mImgLastRound = GetChildCtrl<UIImage>("ImgLastRound");
        mImgLastRound.Hide();

        CtrlTaotaiTips = GetChildCtrl<UIControl>("CtrlTaotaiTips");
        mImgTaotaiTips = GetChildCtrl<UIImage>("CtrlTaotaiTips/ImgTaoTai");
        mImgTaotaiRank = GetChildCtrl<UIImage>("CtrlTaotaiTips/taotaiRank");
        CtrlTaotaiTips.Hide();

        // btn:
        mBtnN2o = GetChildCtrl<UIButton>("BtnN2O");
        // All buttons share UIPointerClick, which tells them apart by comparing the clicked
        // GameObject against each cached control.
        mBtnN2o.pEventListener.onPointerClick = UIPointerClick;
        mNo2Cnt = GetChildCtrl<UIText>("BtnN2O/ItemCnt/Text");

        mBtnMafengwo = GetChildCtrl<UIButton>("BtnMafengwo");
        mBtnMafengwo.pEventListener.onPointerClick = UIPointerClick;
        mMafengwoCnt = GetChildCtrl<UIText>("BtnMafengwo/ItemCnt/Text");

        mBtnYinshen = GetChildCtrl<UIButton>("BtnYinshen");
        mBtnYinshen.pEventListener.onPointerClick = UIPointerClick;
        mYinshenCnt = GetChildCtrl<UIText>("BtnYinshen/ItemCnt/Text");

        mBtnHudun = GetChildCtrl<UIButton>("BtnHudun");
        mBtnHudun.pEventListener.onPointerClick = UIPointerClick;
        mHudunCnt = GetChildCtrl<UIText>("BtnHudun/ItemCnt/Text");

        mBtnPause = GetChildCtrl<UIButton>("BtnPause");
        mBtnPause.pEventListener.onPointerClick = UIPointerClick;

        mEndlessScoreCtrl = GetChildCtrl<UIControl>("EndlessScore");
        mTxtEndlessScore = GetChildCtrl<UIText>("EndlessScore/TxtEndlessScore");
        mEndlessScoreCtrl.Hide();

        mImgWrongSide = GetChildCtrl<UIImage>("ImgWrongSide");
        mImgWrongSide.Hide();
        mTxtCoin = GetChildCtrl<UIText>("ImgCoinBg/TxtCoin");
        mTxtCoin.pText = "0";
        mTxtSpeed = GetChildCtrl<UIText>("ImgSpeedBg/TxtSpeed");
        mTxtSpeed.pText = "0";
        mTimeUnit = GetChildCtrl<UIControl>("TimeUnit");
        mTxtLapTime = GetChildCtrl<UIText>("TimeUnit/TxtLapTime");
        mTxtLapTime.pText = "0 s";

        mCtrRaceProgress = GetChildCtrl<UIControl>("RaceProgress");
        mImgTimeBg = GetChildCtrl<UIImage>("RaceProgress/ImgTimeBg");
        mTxtTime = GetChildCtrl<UIText>("RaceProgress/TxtTime");
        mTxtTime.pText = "0 s";

        // Img0 is the player's marker and Img1 to Img5 are opponents; they share one parent, whose
        // width RefreshRaceProgress uses as the full track length.
        mHostFlag = GetChildCtrl<UIImage>("RaceProgress/ImgBg/Rect/Img0");
        mAIFlag1 = GetChildCtrl<UIImage>("RaceProgress/ImgBg/Rect/Img1");
        mAIFlag2 = GetChildCtrl<UIImage>("RaceProgress/ImgBg/Rect/Img2");
        mAIFlag3 = GetChildCtrl<UIImage>("RaceProgress/ImgBg/Rect/Img3");
        mAIFlag4 = GetChildCtrl<UIImage>("RaceProgress/ImgBg/Rect/Img4");
        mAIFlag5 = GetChildCtrl<UIImage>("RaceProgress/ImgBg/Rect/Img5");
        mCtrRaceProgress.Hide();
        mTxtRanking = GetChildCtrl<UIText>("TxtRanking");
        mTxtRanking.pText = "-   -";
        mTxtLap = GetChildCtrl<UIText>("TxtLap");
        mTxtLap.pText = "0   -";

        // Two limit-time labels exist: this top-level one serves TaoTaiSaiMode and the one inside
        // RaceProgress serves XianShiSaiMode, chosen in RefreshLimitTimeUI.
        mTxtLimitTimeTaotaisai = GetChildCtrl<UIText>("TxtLimitTime");
        mTxtLimitTimeTaotaisai.Hide();
        mTxtLimitTime = GetChildCtrl<UIText>("RaceProgress/TxtLimitTime");
        mTxtLimitTime.Hide();
        mTxtRaceMode = GetChildCtrl<UIText>("TimeUnit/TxtRaceMode");

        mImgCtrMode = GetChildCtrl<UIImage>("ImgCtrMode");
        mImgCtrMode.pEventListener.onPointerClick = UIPointerClick;

        mPropItem = GetChildCtrl<UIImage>("PropBtn/prop");
        mPropItem.pEventListener.onPointerClick = UIPointerClick;
        mPropItem.Hide();

        mImgJLDS = GetChildCtrl<UIImage>("ImgDisFromMatch");
        mTxtJLDS = GetChildCtrl<UIText>("ImgDisFromMatch/TxtDis");
        mTxtJLDS.pText = "0";
        mImgJLDS.Hide();
    }

    /// <summary>
    /// Each argument is a progress fraction of the marker parent's width, placed as a left inset
    /// while keeping the marker's own width. For example, with a 400-wide parent and host = 0.25
    /// the player marker sits 100 units from the left edge. The shorter overloads move only the
    /// first one or two markers and leave the others where they were.
    /// </summary>
    public void RefreshRaceProgress(float host, float ai1, float ai2, float ai3, float ai4, float ai5)
    {
        // Only the host marker's parent is read; the AI markers are laid out against the same
        // width because they share that parent.
        RectTransform parent = mHostFlag.pParent as RectTransform;
        mHostFlag.pRectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, parent.rect.width * host, mHostFlag.pRectTransform.rect.width);
        mAIFlag1.pRectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, parent.rect.width * ai1, mAIFlag1.pRectTransform.rect.width);
        mAIFlag2.pRectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, parent.rect.width * ai2, mAIFlag2.pRectTransform.rect.width);
        mAIFlag3.pRectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, parent.rect.width * ai3, mAIFlag3.pRectTransform.rect.width);
        mAIFlag4.pRectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, parent.rect.width * ai4, mAIFlag4.pRectTransform.rect.width);
        mAIFlag5.pRectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, parent.rect.width * ai5, mAIFlag5.pRectTransform.rect.width);
    }

    public void RefreshRaceProgress(float host, float ai1)
    {
        RectTransform parent = mHostFlag.pParent as RectTransform;
        mHostFlag.pRectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, parent.rect.width * host, mHostFlag.pRectTransform.rect.width);
        mAIFlag1.pRectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, parent.rect.width * ai1, mAIFlag1.pRectTransform.rect.width);
    }

    public void RefreshRaceProgress(float host)
    {
        RectTransform parent = mHostFlag.pParent as RectTransform;
        mHostFlag.pRectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, parent.rect.width * host, mHostFlag.pRectTransform.rect.width);
    }

    /// <summary>
    /// All five AI markers are shown first and the surplus is then hidden from the highest index
    /// down. For example, aiCnt = 1 gives n = 4, hiding Img5, Img4, Img3 and Img2 and leaving Img1.
    /// A negative aiCnt returns with all five shown, and aiCnt of 5 or more hides none.
    /// </summary>
    public void ShowRaceProgress(int aiCnt = 5)
    {
        mCtrRaceProgress.Show();
        mAIFlag1.Show();
        mAIFlag2.Show();
        mAIFlag3.Show();
        mAIFlag4.Show();
        mAIFlag5.Show();
        if (aiCnt < 0)
        {
            return;
        }
        int n = 5 - aiCnt;
        if (n > 0)
        {
            mAIFlag5.Hide();
            --n;
        }
        if (n > 0)
        {
            mAIFlag4.Hide();
            --n;
        }
        if (n > 0)
        {
            mAIFlag3.Hide();
            --n;
        }
        if (n > 0)
        {
            mAIFlag2.Hide();
            --n;
        }
        if (n > 0)
        {
            mAIFlag1.Hide();
        }
    }

    public void HideRaceProgress()
    {
        mCtrRaceProgress.Hide();
    }

    /// <summary>
    /// Toggles only the elapsed-time background and text inside the progress bar, not the whole
    /// RaceProgress control.
    /// </summary>
    public void ShowRaceTime()
    {
        mImgTimeBg.Show();
        mTxtTime.Show();
    }

    public void HideRaceTime()
    {
        mImgTimeBg.Hide();
        mTxtTime.Hide();
    }

    /// <summary>
    /// The label sprite is swapped by language: CHS loads one asset and any other language loads
    /// its "_ENG" variant.
    /// </summary>
    public void ShowDisFromMatch()
    {
        mImgJLDS.Show();
        if (LogicMainMenu.instance.pLanguageType == ELangType.CHS)
        {
            mImgJLDS.pSprite = UIResLoader.LoadSprite("DwzUI/Race/jlds").GetObject() as Sprite;
        }
        else
        {
            mImgJLDS.pSprite = UIResLoader.LoadSprite("DwzUI/Race/jlds_ENG").GetObject() as Sprite;
        }
    }

    public void HideDisFromMatch()
    {
        mImgJLDS.Hide();
    }

    /// <summary>
    /// The value is shown rounded to a whole number ("F0"), and the colour changes only on a sign
    /// crossing. For example, starting from the red state, a value of -3 changes nothing, then 5
    /// turns the text green, and a later -1 turns it red again.
    /// </summary>
    public void RefreshDisFromMatchUI(float dis)
    {
        mTxtJLDS.pText = dis.ToString("F0");
        if (mIsJLDSTxtColorRed)
        {
            if (dis >= 0)
            {
                mTxtJLDS.pColor = UnityEngine.Color.green;
                mIsJLDSTxtColorRed = false;
            }
        }
        else
        {
            if (dis < 0)
            {
                mTxtJLDS.pColor = UnityEngine.Color.red;
                mIsJLDSTxtColorRed = true;
            }
        }
    }

    /// <summary>
    /// Mode 0 is gravity steering, which hides the two touch zones and their hint images. Any other
    /// value is treated as touch steering and shows them. The mode is passed to LogicGame here, but
    /// saving it to the archive is left to UIPointerClick.
    /// </summary>
    public void ChangeCtrMode(int mode)
    {
        if (mode == 0)
        {
            mImgCtrMode.pSprite = UIResLoader.LoadSprite("UI/gravity").GetObject() as Sprite;
            LogicGame.SetCtrMode(mode);

            mImgLTip.Hide();
            mImgRTip.Hide();
            mImgLTouch.Hide();
            mImgRTouch.Hide();
            // Queued floating tips are cleared first so the description of the new mode is shown
            // straight away rather than waiting behind older tips.
            UIPageSystem.instance.pFloatTips.PopAllTips();
            UIPageSystem.instance.pFloatTips.Show(TextSystem.instance.pGameText.GetData("Gravity.Desc"));
        }
        else
        {
            mImgCtrMode.pSprite = UIResLoader.LoadSprite("UI/touch").GetObject() as Sprite;
            LogicGame.SetCtrMode(mode);

            mImgRTip.Show();
            mImgLTip.Show();
            mImgLTouch.Show();
            mImgRTouch.Show();
            UIPageSystem.instance.pFloatTips.PopAllTips();
            UIPageSystem.instance.pFloatTips.Show(TextSystem.instance.pGameText.GetData("Touch.Desc")); 
        }       
    }

    /// <summary>
    /// State for the delayed rank tip: mBlockId is the pending timer handle (0 when none), mCurRank
    /// is the rank waiting to be shown, and mLastShowRank is the rank last displayed.
    /// </summary>
    private uint mBlockId = 0;
    private int mCurRank = 0;
    private int mLastShowRank = 0;
    /// <summary>
    /// Debounces rank changes: a new rank starts a 0.5-second timer only if none is pending, and
    /// the tip appears in OnBlockOPFinishToShowRankTip. If the rank returns to the last shown value
    /// before the timer fires, the timer is ended and nothing is shown. For example, last shown 2,
    /// then 3, then 2 again within 0.5 s gives no tip. Several changes inside one window show only
    /// the latest rank, at the first timer's end.
    /// </summary>
    public void ShowRankTip(int rank)
    {
        if (mLastShowRank != rank)
        {
            mCurRank = rank;
            if (mBlockId == 0)
            {
                mBlockId = UIPageSystem.instance.pBlockOP.BeginNoBlock(0.5f, OnBlockOPFinishToShowRankTip, null);
            }
        }
        else
        {
            if (mBlockId > 0)
            {
                UIPageSystem.instance.pBlockOP.End(mBlockId);
                mBlockId = 0;
            }
        }
    }
    /// <summary>
    /// Must run before UpdateHpTipsPos, which uses mHpTip and mHpSlider without null checks. The
    /// prefab is parented under HpTips_BG and renamed so the following GetChildCtrl paths can find
    /// it. The slider starts full at the host's max HP, and the tip stays hidden until an update
    /// shows it.
    /// </summary>
    public void initHpTips()
    {
        var rootUI = UnityEngine.Resources.Load("DwzUI/Page/UIPRaceMenu/HpTips");
        mHpTipsGo = Instantiate(rootUI) as GameObject;
        mHpTipsGo.name = "HpTips";
        mHpTipsGo.transform.SetParent(mHpTip_BG.transform);
        var tempTrans = mHpTipsGo.transform;
        // Scale and position are reset after SetParent because reparenting keeps the world
        // transform, which would leave the tip scaled and offset relative to the canvas.
        tempTrans.localScale = Vector3.one;
        tempTrans.localPosition = Vector3.zero;
        mHpTip = GetChildCtrl<UIControl>("HpTips_BG/" + mHpTipsGo.name);
        mHpSlider = GetChildCtrl<UISlider>("HpTips_BG/" + mHpTipsGo.name + "/hp");
        mHpSlider.pMaxValue = LogicGame.instance.pPlayerHost.pMaxHp;
        mHpSlider.pValue = LogicGame.instance.pPlayerHost.pMaxHp;
        mHpTip.Hide();
    }
    private GameObject mHpTipsGo = null;
    /// <summary>
    /// Projects a point above the player's body into this page's local space and eases the HP bar
    /// toward it. mHpShowTime on the host works as a display timer: this method counts it down, and
    /// once it reaches zero or below the bar is hidden. The bar only fades in after pTimeEscape
    /// reaches 0.5.
    /// </summary>
    public void UpdateHpTipsPos(float deltaTime)
    {

        if (LogicGame.instance.pPlayerHost != null && null != LogicGame.instance.pPlayerHost.mBodyTransform && LogicGame.instance.mStartRace)
        {
            if (LogicGame.instance.pPlayerHost.mHpShowTime <= 0)
            {
                mHpTip.Hide();
                return;
            }
            LogicGame.instance.pPlayerHost.mHpShowTime -= deltaTime;
            // The height above the body depends on the vehicle: 1.4 for a car (also the default),
            // 2.4 for a boat, 3.2 for a craft.
            float tempDis = 1.4f;
            if (LogicGame.instance.pPlayerHost.pIsCar)
            {
                tempDis = 1.4f;
            }
            else if (LogicGame.instance.pPlayerHost.pIsBoat)
            {
                tempDis = 2.4f;
            }
            else if (LogicGame.instance.pPlayerHost.pIsCraft)
            {
                tempDis = 3.2f;
            }
            // World point to screen point through the main camera, then screen point to a local
            // point in this page's rect through the 2D UI camera, giving a value that can be used
            // directly as anchoredPosition.
            var tempPos = RectTransformUtility.WorldToScreenPoint(CameraMgr.instance.mMainCamera, LogicGame.instance.pPlayerHost.mBodyTransform.position + Vector3.up * tempDis);
            Vector2 anchoredPosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(pRectTransform, tempPos, UISystem.Get2DCameraPageRoot().pCamera, out anchoredPosition); //拿到图标rect
            // Lerp with t = deltaTime moves only that fraction of the remaining distance per
            // frame. At 50 fps (0.02 s) the bar covers 2% of the gap each frame, so it trails the
            // car smoothly.
            mHpTip.pRectTransform.anchoredPosition = Vector2.Lerp(mHpTip.pRectTransform.anchoredPosition, anchoredPosition, deltaTime);

            mHpSlider.pValue = LogicGame.instance.pPlayerHost.pHp;
            if (LogicGame.instance.pTimeEscape >= 0.5f && !mHpTip.pVisible)
            {
                mHpTip.AnimationShow();
            }
        }

    }
    /// <summary>
    /// Creates at most one tip per call, and only when rank is greater than the number already
    /// created. For example, with pEHpTipsCnt = 0, a call with rank 1 creates "EnemyHpTips1" and
    /// sets the count to 1, and a second call with rank 1 does nothing. The pre-increment makes
    /// numbering start at 1, matching the rank-based names the update methods build.
    /// </summary>
    public void initEnemyHpTips(int rank)
    {
        if (rank > pEHpTipsCnt)
        {
            var rootUI = UnityEngine.Resources.Load("DwzUI/Page/UIPRaceMenu/EnemyHpTips");
            var temp = Instantiate(rootUI) as GameObject;
            temp.name = "EnemyHpTips";
            temp.name += ++pEHpTipsCnt;
            temp.transform.SetParent(mHpTip_BG.transform);
            var tempTrans = temp.transform;
            tempTrans.localScale = Vector3.one;
            tempTrans.localPosition = Vector3.zero;
            mEHpTip = GetChildCtrl<UIControl>("HpTips_BG/" + temp.name);
            mEHpSlider = GetChildCtrl<UISlider>("HpTips_BG/" + temp.name + "/hp");
            // The slider starts at a fixed 100/100; UpdateEnemyHpTipsPos replaces both values with
            // the NPC's real max and current HP once the bar is shown.
            mEHpSlider.pMaxValue = 100;
            mEHpSlider.pValue = 100;
            mEHpTip.Hide();


        }

    }
    /// <summary>
    /// The mEHpTip and mEHpSlider fields are reused as scratch and are re-pointed at the tip for
    /// this rank on every call, so the fields only refer to the most recently handled enemy. If the
    /// tip with that suffix was never created through initEnemyHpTips, the lookups have nothing to
    /// return.
    /// </summary>
    public void UpdateEnemyHpTipsPos(int rank, NPC mEnemyNPC, float deltaTime)
    {
        mEHpTip = GetChildCtrl<UIControl>("HpTips_BG/" + "EnemyHpTips" + rank);
        mEHpSlider = GetChildCtrl<UISlider>("HpTips_BG/" + "EnemyHpTips" + rank + "/hp");

        if (mEnemyNPC != null && mEnemyNPC.mBodyTransform && LogicGame.instance.mStartRace)
        {
            if (mEnemyNPC.mHpShowTime <= 0)
            {
                mEHpTip.Hide();
                return;
            }
            mEnemyNPC.mHpShowTime -= deltaTime;
            var tempDis = Vector3.Distance(mEnemyNPC.mBodyTransform.position, LogicGame.instance.pPlayerHost.mBodyTransform.position);
            int playRanking = 0, enemyNPCRanking = 0, total = 0;
            LogicGame.instance.CalculateRanking(out playRanking, out total, LogicGame.instance.pPlayerHost);
            LogicGame.instance.CalculateRanking(out enemyNPCRanking, out total, mEnemyNPC);
            // The bar is shown only when the enemy is within 80 world units of the player and the
            // player's ranking value from CalculateRanking is greater than the enemy's; otherwise
            // it is hidden while the display timer still runs down.
            if (tempDis < 80 && playRanking > enemyNPCRanking)
            {
                // Height above the enemy body: 3 for car and boat, 3.4 for a craft.
                float tempV = 3f;
                if (mEnemyNPC.pIsCar)
                {
                    tempV = 3;
                }
                else if (mEnemyNPC.pIsBoat)
                {
                    tempV = 3;
                }
                else if (mEnemyNPC.pIsCraft)
                {
                    tempV = 3.4f;
                }
                var tempPos = RectTransformUtility.WorldToScreenPoint(CameraMgr.instance.mMainCamera, mEnemyNPC.mBodyTransform.position + Vector3.up * tempV);
                Vector2 anchoredPosition;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(pRectTransform, tempPos, UISystem.Get2DCameraPageRoot().pCamera, out anchoredPosition); //拿到图标rect
                // deltaTime * 15 makes enemy bars follow much more tightly than the player's: at
                // 0.02 s per frame they close 30% of the gap each frame instead of 2%.
                mEHpTip.pRectTransform.anchoredPosition = Vector2.Lerp(mEHpTip.pRectTransform.anchoredPosition, anchoredPosition, deltaTime * 15);

                mEHpSlider.pMaxValue = mEnemyNPC.pMaxHp;
                mEHpSlider.pValue = mEnemyNPC.pHp;
                if (LogicGame.instance.pTimeEscape >= 0.5f && !mEHpTip.pVisible)
                {
                    mEHpTip.AnimationShow();
                }
            }
            else
            {
                mEHpTip.Hide();
            }
        }
    }

    /// <summary>
    /// Hides the tip for this rank once its NPC is gone, its character object is missing, or the
    /// race is no longer running; in any other case it leaves visibility to UpdateEnemyHpTipsPos.
    /// </summary>
    public void HideEnemyHpTips(int rank, NPC mEnemyNPC)
    {

        mEHpTip = GetChildCtrl<UIControl>("HpTips_BG/" + "EnemyHpTips" + rank);
        if (mEnemyNPC == null || !mEnemyNPC.pCharacterGo || !LogicGame.instance.mStartRace)
        {
            mEHpTip.Hide();
        }
    }

    /// <summary>
    /// Timer callback from ShowRankTip. Clearing mBlockId first lets the next rank change start a
    /// new timer. Ranks 1 to 6 get their own sprite, and any other value falls back to the 6TH
    /// sprite.
    /// </summary>
    private void OnBlockOPFinishToShowRankTip(object userData)
    {
        mBlockId = 0;
        mImgRankTip.Show();
        mLastShowRank = mCurRank;
        switch (mCurRank)
        {
            case 1:
                mImgRankTip.pSprite = UIResLoader.LoadSprite("UI/1ST").GetObject() as Sprite;
                break;
            case 2:
                mImgRankTip.pSprite = UIResLoader.LoadSprite("UI/2ND").GetObject() as Sprite;
                break;
            case 3:
                mImgRankTip.pSprite = UIResLoader.LoadSprite("UI/3RD").GetObject() as Sprite;
                break;
            case 4:
                mImgRankTip.pSprite = UIResLoader.LoadSprite("UI/4TH").GetObject() as Sprite;
                break;
            case 5 :
                mImgRankTip.pSprite = UIResLoader.LoadSprite("UI/5TH").GetObject() as Sprite;
                break;
            case 6 :
                mImgRankTip.pSprite = UIResLoader.LoadSprite("UI/6TH").GetObject() as Sprite;
                break;

                
            default:
                mImgRankTip.pSprite = UIResLoader.LoadSprite("UI/6TH").GetObject() as Sprite;
                break;
        }

       PlayTween.GetPlayTween(mImgRankTip.pRectTransform, "ShowRankTip").Play(true);
        // A hide coroutine from an earlier tip is stopped so it cannot hide this new tip before
        // its own two seconds are up.
        if (mCoroutineHideRankTip != null)
        {
            StopCoroutine(mCoroutineHideRankTip);
        }

        // The hide coroutine is only started while the page is visible; otherwise the tip is left
        // without an automatic hide.
        if (this.pVisible)
        {
            mCoroutineHideRankTip = StartCoroutine(DelayToHideRankTip());
        }
    }
    /// <summary>
    /// Waits two seconds, plays the hide tween, then clears the handle so the next tip does not try
    /// to stop a coroutine that has already finished.
    /// </summary>
    private IEnumerator DelayToHideRankTip()
    {
        yield return new WaitForSeconds(2f);

        HideRankTip();
        mCoroutineHideRankTip = null;
    }

    public void HideRankTip()
    {
        PlayTween.GetPlayTween(mImgRankTip.pRectTransform, "HideRankTip").Play(true);
    }
    /// <summary>
    /// Countdown timers for the world-anchored tips, reduced each frame in UpdatePetSkillTip and
    /// UpdatePropTips. mProDaoshuTi holds the countdown number last shown by ShowNextTaoTai.
    /// </summary>
    private Coroutine mCoroutineHideRankTip = null;
    private Transform mPetTrans;
    private float mPetSkillTipShowTime;
    private float mGetPropTipShowTime;
    private int mProDaoshuTi;
    /// <summary>
    /// Stores the pet transform for UpdatePetSkillTip to follow and gives the tip 3 seconds before
    /// it animates out.
    /// </summary>
    public void ShowPetSkillTip(Transform pet, string txtTip)
    {
        mImgPetSkillTip.AnimationShow();
        mPetTrans = pet;
        mTxtPetSkillTip.pText = txtTip;
        mPetSkillTipShowTime = 3f;

    }
    
    /// <summary>
    /// Maps the item name to an archive item id. "PropBox" resolves through the host's current
    /// prop-box item (DanQi, HuDun or MaFengWo). The tip text is the "Prop.GetPropTips.Text"
    /// template filled with the item's name and "×" plus the count, for example "×3". It stays up
    /// for 0.8 s, which UpdatePropTips counts down.
    /// </summary>
    public void ShowGetPropTips(string itemName, uint getCnt)
    {
        ItemInfo info = null;
        if ("Coin" == itemName)
        {
            info = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.COIN_ITEM_ID);
        }
        else if ("Crystal" == itemName)
        {
            info = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.CRYSTAL_ITEM_ID);
        }
        else if ("FengMi" == itemName)
        {
            info = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.MONSTERSOUL_ITEM_ID);
        }
        else if ("Fragment" == itemName)
        {
            info = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.GUN_FRAGMENT_ITEM_ID);
        }
        else if ("Chest" == itemName)
        {
            info = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.CHEST_ITEM_ID);
        }
        else if ("PropBox" == itemName)
        {
            if (LogicGame.instance.pPlayerHost.pCurPropItem == EPropBoxItem.DanQi)
            {
                info = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.RACE_NO2_ITEM_ID);
            }
            else if (LogicGame.instance.pPlayerHost.pCurPropItem == EPropBoxItem.HuDun)
            {
                info = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.RACE_HUDUN_ITEM_ID);
            }
            else if (LogicGame.instance.pPlayerHost.pCurPropItem == EPropBoxItem.MaFengWo)
            {
                info = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.RACE_MAFENGWO_ITEM_ID);
            }
        }

        mGetPropTipsImg.pSprite = UIResLoader.LoadSprite(info.pIconPath).GetObject() as Sprite;
        mGetPropTipsTxt.pText = TextSystem.instance.pGameText.GetData("Prop.GetPropTips.Text", info.pRealName, "×" + getCnt);
        mGetPropTipsCtrl.AnimationShow();
        mGetPropTipShowTime = 0.8f;
    }
    /// <summary>
    /// A propId of 0 means nothing was used, which is what UsePropBoxItem returns when no prop was
    /// consumed, so no tip is shown.
    /// </summary>
    public void ShowUsePropTips(uint propId)
    {
        if (propId != 0)
        {
            ItemInfo info = ItemSystem.instance.GetItemInfo(propId);
            mUsePropTipsImg.pSprite = UIResLoader.LoadSprite(info.pIconPath).GetObject() as Sprite;
            mUsePropTipsCtrl.AnimationShow();
        }
        
    }
    /// <summary>
    /// Runs only while the tip is visible and a pet is set. The anchor is 1.62 along the pet's own
    /// up axis and 0.58 along its right axis, so the bubble stays beside the pet as it turns. Once
    /// the 3-second timer goes below zero the tip animates out.
    /// </summary>
    private void UpdatePetSkillTip(float deltaTime)
    {
        if(!mImgPetSkillTip.pVisible || null == mPetTrans)
        {
            return;
        }
        var tempPos = RectTransformUtility.WorldToScreenPoint(CameraMgr.instance.mMainCamera, mPetTrans.position + mPetTrans.up * 1.62f + mPetTrans.right * 0.58f);
        Vector2 anchoredPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(pRectTransform, tempPos, UISystem.Get2DCameraPageRoot().pCamera, out anchoredPosition); //拿到图标rect
        mImgPetSkillTip.pRectTransform.anchoredPosition = anchoredPosition;

        mPetSkillTipShowTime -= deltaTime;
        if(mPetSkillTipShowTime < 0)
        {
            mImgPetSkillTip.AnimationHide();
        }      
    }

    /// <summary>
    /// Follows a point 4 units above the player with the same slow deltaTime easing as the HP bar,
    /// and hides the tip once its 0.8 s timer goes below zero.
    /// </summary>
    private void UpdatePropTips(float deltaTime)
    {
        if(!mGetPropTipsCtrl.pVisible)
        {
            return;
        }
        var tempPos = RectTransformUtility.WorldToScreenPoint(CameraMgr.instance.mMainCamera, LogicGame.instance.pPlayerHost.mBodyTransform.position + Vector3.up * 4f);
        Vector2 anchoredPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(pRectTransform, tempPos, UISystem.Get2DCameraPageRoot().pCamera, out anchoredPosition); //拿到图标rect
        mGetPropTipsCtrl.pRectTransform.anchoredPosition = Vector2.Lerp(mGetPropTipsCtrl.pRectTransform.anchoredPosition, anchoredPosition, deltaTime);

        mGetPropTipShowTime -= deltaTime;
        if (mGetPropTipShowTime < 0)
        {
            mGetPropTipsCtrl.Hide();
        }
    }
    /// <summary>
    /// Tracks the same point as the get-prop tip, but no countdown here hides it; it stays visible
    /// until it is hidden some other way.
    /// </summary>
    private void UpdateDefenseTips(float deltaTime)
    {
        if (!mDefenseImg.pVisible)
        {
            return;
        }
        var tempPos = RectTransformUtility.WorldToScreenPoint(CameraMgr.instance.mMainCamera, LogicGame.instance.pPlayerHost.mBodyTransform.position + Vector3.up * 4f);
        Vector2 anchoredPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(pRectTransform, tempPos, UISystem.Get2DCameraPageRoot().pCamera, out anchoredPosition); //拿到图标rect
        mDefenseImg.pRectTransform.anchoredPosition = Vector2.Lerp(mDefenseImg.pRectTransform.anchoredPosition, anchoredPosition, deltaTime);
    }

    // 刷新倒计时
    public void RefreshLimitTimeUI(float t)
    {
        // Only TaoTaiSaiMode and XianShiSaiMode have a limit-time label; in any other mode this
        // call changes nothing. The time is shown with two decimals, for example 9.5 becomes "9.50
        // s".
        if(LogicGame.instance.pRaceMode == ERaceMode.TaoTaiSaiMode)
        {
            if (!mTxtLimitTimeTaotaisai.pVisible)
            {
                mTxtLimitTimeTaotaisai.Show();
            }
            mTxtLimitTimeTaotaisai.pText = t.ToString("F2") + " s";
            PlayTween tw = PlayTween.GetPlayTween(mTxtLimitTimeTaotaisai.pRectTransform, "Warning");
            // Below 10 seconds the "Warning" tween is started once, and the IsPlaying check keeps
            // per-frame calls from restarting it. At 10 or more it is stopped if running, so the
            // warning also clears if time is added.
            if (t < 10)
            {
                if (!tw.IsPlaying())
                {
                    tw.Play(true);
                }
            }
            else
            {
                if (tw.IsPlaying())
                {
                    tw.Stop();
                }
            }
        }else if (LogicGame.instance.pRaceMode == ERaceMode.XianShiSaiMode)
        {
            
            if (!mTxtLimitTime.pVisible)
            {
                mTxtLimitTime.Show();
            }
            mTxtLimitTime.pText = t.ToString("F2") + " s";
            PlayTween tw = PlayTween.GetPlayTween(mTxtLimitTime.pRectTransform, "Warning");
            if (t < 10)
            {
                if (!tw.IsPlaying())
                {
                    tw.Play(true);
                }
            }
            else
            {
                if (tw.IsPlaying())
                {
                    tw.Stop();
                }
            }
        }
    }

    // 刷新速度
	public void RefreshSpeedUI(int speed)
    {
        mTxtSpeed.pText = speed.ToString();
    }

	// 刷新比赛开始后累计耗时
	public void RefreshTimeUI(float t)
    {
        mTxtTime.pText = t.ToString("F2") + " s";
    }

	// 刷新金币
	public void RefreshCoinUI(int coin)
    {
        mTxtCoin.pText = coin.ToString();
    }

    /// <summary>
    /// The icon path follows the host's current prop-box item: itemIcon4 for DanQi, itemIcon3 for
    /// HuDun and itemIcon2 for MaFengWo. The icon then animates in, which also makes it usable by
    /// UsePropBoxItem, since that method requires the icon to be visible.
    /// </summary>
    public void RefreshPropUI()
    {
        string spriteName = string.Empty;
        if(LogicGame.instance.pPlayerHost.pCurPropItem == EPropBoxItem.DanQi)
        {
            spriteName = "DwzUI/Res/SkillIcon/itemIcon4";
        }
        else if (LogicGame.instance.pPlayerHost.pCurPropItem == EPropBoxItem.HuDun)
        {
            spriteName = "DwzUI/Res/SkillIcon/itemIcon3";
        }
        else if (LogicGame.instance.pPlayerHost.pCurPropItem == EPropBoxItem.MaFengWo)
        {
            spriteName = "DwzUI/Res/SkillIcon/itemIcon2";
        }
        mPropItem.pSprite = UIResLoader.LoadSprite(spriteName).GetObject() as Sprite;
        mPropItem.AnimationShow();
    }

    //  刷新单圈耗时
	public void RefreshLapTimeUI(float t)
    {
        mTxtLapTime.pText = t.ToString("F2") + " s";
    }

	// 刷新排名
	public void RefreshRankingUI(int topPos, int allCnt)
    {
        // Three spaces separate the values, for example position 2 of 6 shows "2   6", matching
        // the "-   -" placeholder set in OnCreateChild.
        mTxtRanking.pText = topPos.ToString() + "   " + allCnt.ToString();      
    }

	// 刷新圈数
	public void RefreshLapCntUI(int lap)
    {
        // Depends on SetLapTotalCntAndUI having built the suffix. For example, with a total of 3
        // laps, lap 2 shows "2   3".
        mTxtLap.pText = lap.ToString() + mTotalLapCntStr;
    }

	/// <summary>
	/// A total of zero or less shows a dash instead of a number, for example "0   -". The lap label
	/// is reset to lap 0, and the race-mode caption is looked up by mode, with unknown modes
	/// falling back to the JingSuSai text.
	/// </summary>
	public void SetLapTotalCntAndUI(int totalLap, ERaceMode raceMode)
    {
        if(totalLap <= 0)
        {
            mTotalLapCntStr = "   -";
        }
        else
        {
            mTotalLapCntStr = "   " + totalLap.ToString();
        }
       
        mTxtLap.pText = "0"+mTotalLapCntStr;
        switch(raceMode)
        {
            case ERaceMode.JingSuSaiMode:
                mTxtRaceMode.pText = TextSystem.instance.pGameText.GetData("Mission.JingSuSai.Text");
                break;
            case ERaceMode.TaoTaiSaiMode:
                mTxtRaceMode.pText = TextSystem.instance.pGameText.GetData("Mission.TaoTaiSai.Text");
                break;
            case ERaceMode.XianShiSaiMode:
                mTxtRaceMode.pText = TextSystem.instance.pGameText.GetData("Mission.XianShiSai.Text");
                break;
            case ERaceMode.DuiKangSaiMode:
                mTxtRaceMode.pText = TextSystem.instance.pGameText.GetData("Mission.DuiKangSai.Text");
                break;
            case ERaceMode.TiaoZhanSaiMode:
                mTxtRaceMode.pText = TextSystem.instance.pGameText.GetData("Mission.TiaoZhanSai.Text");
                break;
            default:
                mTxtRaceMode.pText = TextSystem.instance.pGameText.GetData("Mission.JingSuSai.Text");
                break;
        }
    }

    /// <summary>
    /// Guard flag that makes Show and Hide idempotent, so calling them every frame does not restart
    /// or re-stop the looping tween on the wrong-side image.
    /// </summary>
    bool mWrongSideFlagShowing = false;
    public void ShowWrongSideFlag()
    {
        if (mWrongSideFlagShowing)
        {
            return;
        }
        mWrongSideFlagShowing = true;
        mImgWrongSide.Show();
        PlayTween.GetPlayTween(mImgWrongSide.pRectTransform, 0).Play(true);
    }

    public void HideWrongSideFlag()
    {
        if (!mWrongSideFlagShowing)
        {
            return;
        }

        mWrongSideFlagShowing = false;
        mImgWrongSide.Hide();
        PlayTween.GetPlayTween(mImgWrongSide.pRectTransform, 0).Stop();
    }

    /// <summary>
    /// Sets up the HUD for the current mission each time the page is shown. It resets the countdown
    /// number so ShowNextTaoTai type 2 shows the first digit again, switches between the endless
    /// score and the time unit, and refreshes the archived prop counts.
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();
        mProDaoshuTi = 0;
        if(LogicGame.instance.pCurMissionInfo.pMissionCfg.pIsEndless)
        {
            mTxtEndlessScore.pTextUInt = 0;
            mEndlessScoreCtrl.Show();
            mTimeUnit.Hide();
        }
        else
        {
            mEndlessScoreCtrl.Hide();
            mTimeUnit.Show();
        }
        RefreshPropCnt();
        // Per mode: DuiKangSai shows one opponent marker, no elapsed time, and the distance label;
        // JingSuSai shows five markers with time; XianShiSai shows the bar without opponents or
        // elapsed-time text. Every other mode hides the progress bar, the race time and the
        // distance label.
        if (LogicGame.instance.pRaceMode == ERaceMode.DuiKangSaiMode)
        {
            ShowRaceProgress(1);
            HideRaceTime();
            ShowDisFromMatch();
        }
        else if (LogicGame.instance.pRaceMode == ERaceMode.JingSuSaiMode)
        {
            ShowRaceProgress(5);
            ShowRaceTime();
            HideDisFromMatch();
        }
        else if (LogicGame.instance.pRaceMode == ERaceMode.XianShiSaiMode)
        {
            ShowRaceProgress(0);
            ShowRaceTime();
            HideDisFromMatch();
            mTxtTime.Hide();
        }
        else
        {
            HideDisFromMatch();
            HideRaceProgress();
            HideRaceTime();
        }
    }

    /// <summary>
    /// Copies archived counts of the four race props onto their button labels; a missing archive
    /// record or a non-positive count shows 0.
    /// </summary>
    public void RefreshPropCnt()
    {
        ItemArchiveInfo info = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.RACE_NO2_ITEM_ID);
        if(info != null && info.pCount > 0)
        {
            mNo2Cnt.pTextUInt = info.pCount;
        }
        else
        {
            mNo2Cnt.pTextUInt = 0;
        }
        info = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.RACE_MAFENGWO_ITEM_ID);
        if (info != null && info.pCount > 0)
        {
            mMafengwoCnt.pTextUInt = info.pCount;
        }
        else
        {
            mMafengwoCnt.pTextUInt = 0;
        }
        info = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.RACE_YINSHEN_ITEM_ID);
        if (info != null && info.pCount > 0)
        {
            mYinshenCnt.pTextUInt = info.pCount;
        }
        else
        {
            mYinshenCnt.pTextUInt = 0;
        }
        info = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.RACE_HUDUN_ITEM_ID);
        if (info != null && info.pCount > 0)
        {
            mHudunCnt.pTextUInt = info.pCount;
        }
        else
        {
            mHudunCnt.pTextUInt = 0;
        }
    }

    /// <summary>
    /// Working value for the steering axis, reloaded from LogicGame.instance.pAxisH at the start of
    /// each touch-mode tick.
    /// </summary>
    private float mTempAxisH = 0;
    protected override void OnTick(float deltaTime)
    {
        base.OnTick(deltaTime);
        // Mode 1 is touch steering. Each held side moves the axis by 4.5 per second, so from 0 it
        // reaches full lock (±1) in about 0.22 s. Holding both sides cancels out and keeps the
        // current value, and releasing both snaps the axis back to 0. The clamp keeps the value in
        // [-1, 1].
        if(LogicGame.GetCtrMode() == 1)
        {
            mTempAxisH = LogicGame.instance.pAxisH;
            if (mLDown)
            {
                mTempAxisH -= deltaTime * 4.5f;
            }
            if (mRDown)
            {
                mTempAxisH += deltaTime * 4.5f;
            }
            if (!mLDown && !mRDown)
            {
                mTempAxisH = 0;
            }
            LogicGame.instance.pAxisH = Mathf.Clamp(mTempAxisH, -1f, 1f);
        }
        
        // The world-anchored tips are only moved once the race has started, so before the start
        // they stay where they were left.
        if (LogicGame.instance.mStartRace)
        {
            UpdatePetSkillTip(deltaTime);
            UpdatePropTips(deltaTime);
            UpdateDefenseTips(deltaTime);
        }
    }
    /// <summary>
    /// Lets other code trigger the same handling as a real click on one of this page's controls.
    /// </summary>
    public void SimulateClick(PointerEventData eventData, GameObject go)
    {
        UIPointerClick(eventData, go);
    }
    /// <summary>
    /// The control-mode toggle works at any time. The item buttons, pause and the prop icon respond
    /// only after the race has started.
    /// </summary>
    protected void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (mImgCtrMode.pGameObject == go)
        {
            int mode;
            if (LogicGame.GetCtrMode() == 0)
            {
                mode = 1;
            }
            else
            {
                mode = 0;
            }
            ChangeCtrMode(mode);
            // The new mode is read back from LogicGame rather than from the local variable, so the
            // saved value is whatever ChangeCtrMode actually applied.
            PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCtrlModeVal = LogicGame.GetCtrMode();
            PlayerArchiveMgr.instance.SaveCtrlMode();
        }
        else if (mBtnN2o.pGameObject == go && LogicGame.instance.mStartRace)
        {

            var tempCfg = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.RACE_NO2_ITEM_ID);
            ItemArchiveInfo info = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.RACE_NO2_ITEM_ID);
            // With stock, one item is removed through UpdateItem, and only if that succeeds does
            // the effect trigger, the combo run, and the use tip show. The label then reads
            // info.pCount again, so it shows whatever that archive record holds after the update.
            // With no stock the gift page opens and the game is paused.
            if (info != null && info.pCount > 0)
            {
                if (PlayerArchiveMgr.instance.UpdateItem(PlayerArchiveMgr.RACE_NO2_ITEM_ID, -1))
                {
                    LogicGame.instance.TriggerSpeedUp();
                    mNo2Cnt.pTextUInt = info.pCount;
                    LogicGame.instance.RunComboAction(EComboAction.UseNo2);
                    ShowUsePropTips(info.pItemId);
                }
                
            }
            else
            {
                LogicGiftSystem.instance.ShowGiftPage(EGiftID.Prop, EGiftID.None);
                LogicGame.instance.PauseGame(true);
            }
        }
        else if (mBtnYinshen.pGameObject == go && LogicGame.instance.mStartRace)
        {
            var tempCfg = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.RACE_YINSHEN_ITEM_ID);
            ItemArchiveInfo info = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.RACE_YINSHEN_ITEM_ID);
            if (info != null && info.pCount > 0)
            {
                if (PlayerArchiveMgr.instance.UpdateItem(PlayerArchiveMgr.RACE_YINSHEN_ITEM_ID, -1))
                {
                    // The value 8 is passed to TriggerInvisible for this item.
                    LogicGame.instance.TriggerInvisible(8);
                    mYinshenCnt.pTextUInt = info.pCount;
                    LogicGame.instance.RunComboAction(EComboAction.UseYinShen);
                    ShowUsePropTips(info.pItemId);
                }
                
            }
            else
            {
                LogicGiftSystem.instance.ShowGiftPage(EGiftID.Prop, EGiftID.None);
                LogicGame.instance.PauseGame(true);
            }
        }
        else if (mBtnHudun.pGameObject == go && LogicGame.instance.mStartRace)
        {
            var tempCfg = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.RACE_HUDUN_ITEM_ID);
            ItemArchiveInfo info = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.RACE_HUDUN_ITEM_ID);
            if (info != null && info.pCount > 0)
            {
                if (PlayerArchiveMgr.instance.UpdateItem(PlayerArchiveMgr.RACE_HUDUN_ITEM_ID, -1))
                {
                    // The Hudun hint animation is stopped before the effect starts, so the button
                    // does not keep pulsing after its item is spent.
                    StopHudunBtnTipAnim();
                    LogicGame.instance.TriggerInvincible();
                    mHudunCnt.pTextUInt = info.pCount;
                    LogicGame.instance.RunComboAction(EComboAction.UseHuDun);
                    ShowUsePropTips(info.pItemId);
                }
                
            }
            else
            {
                LogicGiftSystem.instance.ShowGiftPage(EGiftID.Prop, EGiftID.None);
                LogicGame.instance.PauseGame(true);
            }
        }
        else if(mBtnMafengwo.pGameObject == go && LogicGame.instance.mStartRace)
        {
            var tempCfg = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.RACE_MAFENGWO_ITEM_ID);
            ItemArchiveInfo info = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.RACE_MAFENGWO_ITEM_ID);
            if (info != null && info.pCount > 0)
            {
                if (PlayerArchiveMgr.instance.UpdateItem(PlayerArchiveMgr.RACE_MAFENGWO_ITEM_ID, -1))
                {         
                    LogicGame.instance.TriggerMafengwo();
                    mMafengwoCnt.pTextUInt = info.pCount;
                    LogicGame.instance.RunComboAction(EComboAction.UseMaFengWo);
                    ShowUsePropTips(info.pItemId);
                }              
            }
            else
            {
                LogicGiftSystem.instance.ShowGiftPage(EGiftID.Prop,EGiftID.None);
                LogicGame.instance.PauseGame(true);
            }
       
        }
        else if(mBtnPause.pGameObject == go && LogicGame.instance.mStartRace)
        {
            // The game is paused before the pause page is created, so the race is frozen even if
            // the page cannot be created.
            LogicGame.instance.PauseGame(true);
            UIPMissionPause page = UIPageSystem.instance.CreateAndGetUIPage<UIPMissionPause>();
            if (page != null)
            {
                page.AnimationShow();
            }
        }
        else if(mPropItem.pGameObject == go && LogicGame.instance.mStartRace)
        {
           uint propId =  UsePropBoxItem();
           ShowUsePropTips(propId);
        }
    }

    /// <summary>
    /// Uses the prop-box item the host is carrying, not an archived item. It only acts when an item
    /// is held and its icon is visible. It clears the held item and hides the icon so the prop
    /// cannot be used twice, and returns the matching archive item id so ShowUsePropTips can show
    /// its icon. It returns 0 when nothing was used.
    /// </summary>
    public uint UsePropBoxItem()
    {
        uint propId = 0;
        if (LogicGame.instance.pPlayerHost.pCurPropItem != EPropBoxItem.None && mPropItem.pVisible)
        {          
            if (LogicGame.instance.pPlayerHost.pCurPropItem == EPropBoxItem.DanQi)
            {
                LogicGame.instance.TriggerSpeedUp();
                mPropItem.Hide();
                LogicGame.instance.pPlayerHost.pCurPropItem = EPropBoxItem.None;
                LogicGame.instance.RunComboAction(EComboAction.UseNo2);
                propId = PlayerArchiveMgr.RACE_NO2_ITEM_ID;
            }
            else if (LogicGame.instance.pPlayerHost.pCurPropItem == EPropBoxItem.HuDun)
            {
                LogicGame.instance.TriggerInvincible();
                mPropItem.Hide();
                LogicGame.instance.pPlayerHost.pCurPropItem = EPropBoxItem.None;
                LogicGame.instance.RunComboAction(EComboAction.UseHuDun);
                propId = PlayerArchiveMgr.RACE_HUDUN_ITEM_ID;
            }
            else if (LogicGame.instance.pPlayerHost.pCurPropItem == EPropBoxItem.MaFengWo)
            {
                LogicGame.instance.TriggerMafengwo();
                mPropItem.Hide();
                LogicGame.instance.pPlayerHost.pCurPropItem = EPropBoxItem.None;
                LogicGame.instance.RunComboAction(EComboAction.UseMaFengWo);
                propId = PlayerArchiveMgr.RACE_MAFENGWO_ITEM_ID;
            }
		}
        return propId;
    }

    /// <summary>
    /// Held state of the left and right touch zones, set by UIPointerDown and UIPointerUp and read
    /// by OnTick.
    /// </summary>
    private bool mLDown = false;
    private bool mRDown = false;

    /// <summary>
    /// The first touch on either zone also hides both hint images, which ChangeCtrMode shows again
    /// when touch mode is chosen.
    /// </summary>
    protected void UIPointerDown(PointerEventData eventData, GameObject go)
    {
        if (mImgLTouch.pGameObject == go)
        {
            mLDown = true;
            if (mImgLTip.pVisible)
            {
                mImgLTip.Hide();
            }
            if (mImgRTip.pVisible)
            {
                mImgRTip.Hide();
            }

        }
        else if (mImgRTouch.pGameObject == go)
        {
            mRDown = true;
            if (mImgLTip.pVisible)
            {
                mImgLTip.Hide();
            }
            if (mImgRTip.pVisible)
            {
                mImgRTip.Hide();
            }
        }
    }

    protected void UIPointerUp(PointerEventData eventData, GameObject go)
    {
        if (mImgLTouch.pGameObject == go)
        {
            mLDown = false;
        }
        else if (mImgRTouch.pGameObject == go)
        {
            mRDown = false;
        }
    }
    
    public void PlayHudunBtnTipAnim()
    {
        PlayTween.GetPlayTween(mBtnHudun.pRectTransform, "HudunBtnTip").Play(true);
    }

    /// <summary>
    /// The tween is reset to its start before stopping, so the button is not left frozen partway
    /// through the animation.
    /// </summary>
    public void StopHudunBtnTipAnim()
    {
        PlayTween pt = PlayTween.GetPlayTween(mBtnHudun.pRectTransform, "HudunBtnTip");
        if(pt != null && pt.IsPlaying())
        {
            pt.ResetToBeginning(true);
            pt.Stop();
        }
    }

    /// <summary>
    /// Animates the endless score label toward the new total over 0.2 s; before the race starts the
    /// call is ignored.
    /// </summary>
    public void SetTxtEndlessScore(uint totalScore)
    {
        if(LogicGame.instance.mStartRace && null != mTxtEndlessScore)
        {
           
            UITweenNumberCounter numberCounter = UITweenNumberCounter.Begin(mTxtEndlessScore.pGameObject, 0.2f, totalScore);
            if(null!= numberCounter)
            {
                numberCounter.PlayForward();
            }
        }
    }

    /// <summary>
    /// Loads the CHS asset or its "_ENG" variant by language, then animates the image in. Nothing
    /// in this page hides it again.
    /// </summary>
    public void ShowLastRoundTips()
    {
   
        if (LogicMainMenu.instance.pLanguageType == ELangType.CHS)
        {
            mImgLastRound.pSprite = UIResLoader.LoadSprite("DwzUI/Race/最后一圈").GetObject() as Sprite;
        }
        else
        {
            mImgLastRound.pSprite = UIResLoader.LoadSprite("DwzUI/Race/最后一圈_ENG").GetObject() as Sprite;
        }
      mImgLastRound.AnimationShow();
    }

    /// <summary>
    /// type 1 shows the announcement image and hides the rank digit. type 2 shows countdown digit
    /// num, but only when it differs from the last one shown, so repeated per-frame calls with the
    /// same number do not replay the "ShowTi" tween. type 3 shows rank as a digit together with the
    /// image for that rank, in the CHS or "_ENG" form. Any other type does nothing.
    /// </summary>
    public void ShowNextTaoTai(int type , int num = 0,int rank = 0)
    {
        if(type == 1)
        {

            if(LogicMainMenu.instance.pLanguageType == ELangType.CHS)
            {
                mImgTaotaiTips.pSprite = UIResLoader.LoadSprite("DwzUI/Race/20秒后淘汰最后一名").GetObject() as Sprite;
            }
            else
            { 
                mImgTaotaiTips.pSprite = UIResLoader.LoadSprite("DwzUI/Race/20秒后淘汰最后一名_ENG").GetObject() as Sprite;
            }

            CtrlTaotaiTips.AnimationShow();

            mImgTaotaiRank.Hide();
        }else if( type == 2)
        {
            if (mProDaoshuTi != num)
            {
                // Digit sprites are loaded by appending the number to the path, for example num =
                // 3 loads ".../shuzi3".
                mImgTaotaiTips.pSprite = UIResLoader.LoadSprite("DwzUI/Res/Share1/shuzi" + num).GetObject() as Sprite;
                CtrlTaotaiTips.Show();

                PlayTween.GetPlayTween(CtrlTaotaiTips.pRectTransform, "ShowTi").Play(true);

                mImgTaotaiRank.Hide();
                mProDaoshuTi = num;
            }
            
        }
        else if(type == 3)
        {
            mImgTaotaiRank.pSprite = UIResLoader.LoadSprite("DwzUI/Res/Share1/shuzi" + rank).GetObject() as Sprite;
            mImgTaotaiRank.AnimationShow();

            if (LogicMainMenu.instance.pLanguageType == ELangType.CHS)
            {
                mImgTaotaiTips.pSprite = UIResLoader.LoadSprite("DwzUI/Race/第N名已被淘汰").GetObject() as Sprite;
            }
            else
            { 
                mImgTaotaiTips.pSprite = UIResLoader.LoadSprite("DwzUI/Race/第N名已被淘汰_ENG").GetObject() as Sprite;
            }

            CtrlTaotaiTips.AnimationShow();
        }
    }

    /// <summary>
    /// Shows the defense image, which UpdateDefenseTips then keeps above the player each frame.
    /// </summary>
    public void ShowDefenseTip()
    {
        mDefenseImg.AnimationShow();
    }

    #endregion
}
