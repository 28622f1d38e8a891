/*
 * Drives races through GameHarness and checks the HUD, the pages, the host NPC and the archive
 * counts. Each test calls Reset first. It then starts a mission through StartRace, which taps away
 * the mission tip and first-game teach pages until LogicGame reports the race started. After that
 * it taps HUD buttons, runs game time and asserts on the results. The helpers read the LogicGame,
 * PlayerArchiveMgr and StoreService singletons on every call rather than keeping copies, so their
 * values always come from the current race. Most tests end by asserting that the harness collected
 * no errors.
 */
using UGUI;
using UI;
using UnityEngine;
using Xunit;
using static GameHarness;

// The jobs of a running race, played through the HUD and the pages.
public class InRaceTests
{
    private static void StartRace(uint missionId)
    {
        GameHarness.StartMission(missionId);
        // The lambda is the condition RunUntil waits on, with a limit of 20. On each check it taps
        // whichever intro page is shown, so a mission that shows one page, both pages or neither
        // still reaches mStartRace.
        GameHarness.RunUntil(() =>
        {
            if (Shown("UIPMissionTip/BtnOK")) GameHarness.Tap("UIPMissionTip/BtnOK");
            if (Shown("UIPFirstGameTeach/BtnClose")) GameHarness.Tap("UIPFirstGameTeach/BtnClose");
            return LogicGame.instance.mStartRace;
        }, 20f);
    }

    // Lays a pickup from its prefab on the racer's line, as LogicGame lays them, for it to drive through.
    private static GameObject LayAhead(NPC car, string prefab, string tag, float ahead, float up)
    {
        // The prefab is loaded by Resources path and cast with as, so the result is null if the
        // loaded asset is not a GameObject.
        GameObject pickup = GameObject.Instantiate(Resources.Load(prefab)) as GameObject;
        pickup.tag = tag;
        // The position is the rigidbody's position, plus ahead units along its forward axis, plus
        // up units straight up. For example, ahead 10 and up 0.5 puts the pickup 10 units in front
        // of the car and half a unit above it. Ahead 0 puts it on the car itself.
        pickup.transform.position = car.mRigidbodyTransform.position + car.mRigidbodyTransform.forward * ahead + Vector3.up * up;
        return pickup;
    }

    /// <summary>
    /// Read anew on each use, so after Restart it gives the new race's host, and after a quit it
    /// gives the null that QuitToChoose asserts.
    /// </summary>
    private static NPC Host { get { return LogicGame.instance.pPlayerHost; } }

    private static int Rank(NPC racer)
    {
        int rank, total;
        // CalculateRanking fills both out values; only the rank is returned and the total is
        // dropped.
        LogicGame.instance.CalculateRanking(out rank, out total, racer);
        return rank;
    }

    /// <summary>
    /// Reads the archive on each call, so counts taken before and after a tap can be compared.
    /// </summary>
    private static uint Count(uint itemId) { return PlayerArchiveMgr.instance.GetItemArchiveInfo(itemId).pCount; }

    // Taps until none is left; one more opens the Prop gift and pauses.
    private static void UseUpThenGift(string button, uint itemId)
    {
        // Each pass taps once, then checks that the count dropped by exactly one and that the
        // button's ItemCnt label shows the new count. Starting from 3, the labels read 2, 1 and
        // then 0. The loop stops at 0, so the uint before - 1 never wraps.
        while (Count(itemId) > 0)
        {
            uint before = Count(itemId);
            GameHarness.Tap("UIPRaceMenu/" + button);
            Assert.Equal(before - 1, Count(itemId));
            Assert.Equal((before - 1).ToString(), Text("UIPRaceMenu/" + button + "/ItemCnt/Text"));
        }
        // With the count at 0, the same tap opens the gift page instead of using an item. The
        // title pins it to the Prop pack, and the two NotEmpty checks make sure its texts are
        // filled in.
        GameHarness.Tap("UIPRaceMenu/" + button);
        Assert.True(Shown("UIPGift"));
        Assert.Equal("Race item pack", Text("UIPGift/TxtTitle"));
        Assert.NotEmpty(Text("UIPGift/TxtDesc"));
        Assert.NotEmpty(Text("UIPGift/BtnBuy/Text"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void N2OBoostsAndPaidPropGiftGivesThreeOfEachItem()
    {
        GameHarness.Reset();
        StartRace(1);
        // This first tap already spends one N2O and sets mSpeedUp and the tips view. UseUpThenGift
        // then spends only what is left.
        GameHarness.Tap("UIPRaceMenu/BtnN2O");
        Assert.True(Host.mSpeedUp);
        Assert.True(Shown("UIPRaceMenu/UsePropTips"));
        UseUpThenGift("BtnN2O", PlayerArchiveMgr.RACE_NO2_ITEM_ID);
        // This buy tap comes while StoreService is unpaid, so the page stays open and no N2O is
        // granted.
        GameHarness.Tap("UIPGift/BtnBuy");
        Assert.True(Shown("UIPGift"));
        Assert.Equal(0u, Count(PlayerArchiveMgr.RACE_NO2_ITEM_ID));
        // Marking the store paid lets the second tap complete the purchase, close the page and set
        // timeScale back to 1.
        StoreService.instance.SetPaidForTest(true);
        GameHarness.Tap("UIPGift/BtnBuy");
        Assert.False(Shown("UIPGift"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(LogicGiftSystem.instance.IsEverBuy(EGiftID.Prop));
        // The pack adds three of each item. N2O goes from 0 to 3. The other three items were never
        // used in this test and show 6, so each started at 3 and gained 3.
        Assert.Equal(3u, Count(PlayerArchiveMgr.RACE_NO2_ITEM_ID));
        Assert.Equal("3", Text("UIPRaceMenu/BtnN2O/ItemCnt/Text"));
        foreach (string button in new[] { "BtnYinshen", "BtnHudun", "BtnMafengwo" })
        {
            Assert.Equal("6", Text("UIPRaceMenu/" + button + "/ItemCnt/Text"));
        }
        Assert.Equal(6u, Count(PlayerArchiveMgr.RACE_HUDUN_ITEM_ID));
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void OtherItemButtonsTriggerAndWithNoneLeftOpenPropGift()
    {
        GameHarness.Reset();
        StartRace(1);
        // Each of the three buttons spends one of its items. Two set a flag on the host, and the
        // Mafengwo button spawns a FeiDan object.
        GameHarness.Tap("UIPRaceMenu/BtnYinshen");
        Assert.True(Host.mIsInvisible);
        GameHarness.Tap("UIPRaceMenu/BtnHudun");
        Assert.True(Host.mIsInvincible);
        GameHarness.Tap("UIPRaceMenu/BtnMafengwo");
        Assert.NotNull(GameObject.Find("FeiDan"));
        string[] buttons = { "BtnYinshen", "BtnHudun", "BtnMafengwo" };
        uint[] items = { PlayerArchiveMgr.RACE_YINSHEN_ITEM_ID, PlayerArchiveMgr.RACE_HUDUN_ITEM_ID, PlayerArchiveMgr.RACE_MAFENGWO_ITEM_ID };
        // The arrays pair by index, button i with item i. After each gift page opens, BtnClose
        // dismisses it without buying, and the race runs at timeScale 1 again before the next
        // button is emptied.
        for (int i = 0; i < buttons.Length; i++)
        {
            UseUpThenGift(buttons[i], items[i]);
            GameHarness.Tap("UIPGift/BtnClose");
            Assert.False(Shown("UIPGift"));
            Assert.Equal(1f, Time.timeScale);
        }
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void HornetNestFliesAlongTheCheckpoints()
    {
        GameHarness.Reset();
        StartRace(1);
        // Pointer with down and up both true presses and releases the button in one call,
        // launching the nest as a tap would.
        PlayerHost.Pointer("UIPRaceMenu/BtnMafengwo", true, true);
        MafengwoBehaviour nest = GameObject.Find("FeiDan").GetComponent<MafengwoBehaviour>();
        // The starting checkpoint is kept so the later check can show that the nest moved on.
        int startCP = nest.mCurCPId;
        // Before its first frame the nest is moved halfway along the line between its first two
        // checkpoints, where its offset's square rounds to slightly below 0.
        Assert.Equal(115, startCP);
        nest.transform.position = Vector3.Lerp(LogicGame.instance.mCheckPointList[115].GetPoint(), LogicGame.instance.mCheckPointList[116].GetPoint(), 0.5f);
        GameHarness.Run(2);
        // A NaN x is the failure that this placement provokes. The nest must also have reached
        // another checkpoint within 2 seconds.
        Assert.False(float.IsNaN(nest.transform.position.x));
        Assert.NotEqual(startCP, nest.mCurCPId);
        // Five more seconds is long enough for the FeiDan object to be gone, so Find returns null.
        GameHarness.Run(5);
        Assert.Null(GameObject.Find("FeiDan"));
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void HostLeftToDriveCompletesALap()
    {
        GameHarness.Reset();
        // A three-lap race: the last-lap banner waits for the third lap.
        StartRace(10);
        // TxtLap shows the current lap and the lap count separated by three spaces, so "1   3"
        // means lap 1 of 3.
        GameHarness.RunUntil(() => Text("UIPRaceMenu/TxtLap") == "1   3", 5f);
        // No input is given at all. The host's checkpoint id must still rise within 2 seconds, and
        // the speed label must leave 0.
        int cp = Host.pCurCPId;
        GameHarness.Run(2);
        Assert.True(Host.pCurCPId > cp);
        Assert.NotEqual("0", Text("UIPRaceMenu/ImgSpeedBg/TxtSpeed"));
        GameHarness.RunUntil(() => Text("UIPRaceMenu/TxtLap") == "2   3", 60f);
        // The banner stays hidden on lap 2 and shows on lap 3, while mRaceOver is still false.
        Assert.False(Shown("UIPRaceMenu/ImgLastRound"));
        GameHarness.RunUntil(() => Text("UIPRaceMenu/TxtLap") == "3   3", 60f);
        Assert.True(Shown("UIPRaceMenu/ImgLastRound"));
        Assert.False(LogicGame.instance.mRaceOver);
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void HostDrivesThroughCoinAndPropBoxAndUsesTheItem()
    {
        GameHarness.Reset();
        StartRace(1);
        GameHarness.Run(1);
        GameObject coin = LayAhead(Host, "Effect/SceneObject/Coin/Coin", "Coin", 10f, 0.5f);
        // The coin counts as collected when its object is deactivated, which must happen within 2
        // seconds. One coin adds 100 to pCoin and to the HUD label.
        GameHarness.RunUntil(() => !coin.activeSelf, 2f);
        Assert.Equal(100u, LogicGame.instance.pCoin);
        Assert.Equal("100", Text("UIPRaceMenu/ImgCoinBg/TxtCoin"));

        // Laid where the host is, before a rival drives through it.
        GameObject box = LayAhead(Host, "Effect/PropBox", "PropBox", 0f, 2.5f);
        // One frame is enough because the box is laid on the host. Within it the box is
        // deactivated and the host holds an item other than None, shown as the prop button.
        GameHarness.Run(GameHarness.FRAME_TIME);
        Assert.False(box.activeSelf);
        Assert.NotEqual(EPropBoxItem.None, Host.pCurPropItem);
        Assert.True(Shown("UIPRaceMenu/PropBtn/prop"));
        // Tapping the prop button uses the held item, which sets pCurPropItem back to None and
        // hides the button.
        GameHarness.Tap("UIPRaceMenu/PropBtn/prop");
        Assert.Equal(EPropBoxItem.None, Host.pCurPropItem);
        Assert.False(Shown("UIPRaceMenu/PropBtn/prop"));
        GameHarness.Run(3.1f);
        // After just over 3 seconds the same box object is active again, so a taken box comes back
        // rather than being destroyed.
        Assert.True(box.activeSelf);
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void AiCarHandsPropBoxToLogicGame()
    {
        GameHarness.Reset();
        StartRace(1);
        GameHarness.Run(1);
        NPC ai = LogicGame.instance.mPlayersList.Find(p => p.pIsAi);
        Assert.False(ai.mIsInvincible);
        // Laid where the AI is, so the next physics step picks it; seeded so the box gives HuDun (2),
        // which the AI uses at once.
        GameObject box = LayAhead(ai, "Effect/PropBox", "PropBox", 0f, 2.5f);
        // Next(1, 4) returns 1, 2 or 3. The loop takes the first seed from 0 upward whose
        // System.Random gives 2, then passes that seed to UnityEngine.Random, which is what the
        // unqualified Random names in this file.
        int seed = 0;
        while (new System.Random(seed).Next(1, 4) != 2) seed++;
        Random.InitState(seed);
        GameHarness.Run(GameHarness.FRAME_TIME);
        // Within the one frame the AI has taken the box and already used the item: it is
        // invincible and holds None.
        Assert.False(box.activeSelf);
        Assert.True(ai.mIsInvincible);
        Assert.Equal(EPropBoxItem.None, ai.pCurPropItem);
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void CtrModeSwitchIsSavedForNextRun()
    {
        GameHarness.Reset();
        StartRace(1);
        // One tap switches GetCtrMode to 1 and shows the left touch area.
        GameHarness.Tap("UIPRaceMenu/ImgCtrMode");
        Assert.Equal(1, LogicGame.GetCtrMode());
        Assert.True(Shown("UIPRaceMenu/ImgLTouch"));
        // After Restart the mode is still 1, and the right touch area shows in the new race.
        GameHarness.Restart();
        StartRace(1);
        Assert.Equal(1, LogicGame.GetCtrMode());
        Assert.True(Shown("UIPRaceMenu/ImgRTouch"));
    }

    [Fact]
    public void HeldTouchAreasSteer()
    {
        GameHarness.Reset();
        StartRace(1);
        GameHarness.Tap("UIPRaceMenu/ImgCtrMode");
        // Pointer with down true and up false holds the left area. After 0.1 s the game's
        // horizontal axis is negative.
        PlayerHost.Pointer("UIPRaceMenu/ImgLTouch", true, false);
        GameHarness.Run(0.1f);
        Assert.True(LogicGame.instance.pAxisH < 0);
        PlayerHost.Pointer("UIPRaceMenu/ImgLTouch", false, true);
        // Releasing left and holding right for a full second brings mAxisH to exactly 1. Releasing
        // right returns it to 0 within 0.1 s.
        PlayerHost.Pointer("UIPRaceMenu/ImgRTouch", true, false);
        GameHarness.Run(1f);
        Assert.Equal(1f, Host.mAxisH);
        PlayerHost.Pointer("UIPRaceMenu/ImgRTouch", false, true);
        GameHarness.Run(0.1f);
        Assert.Equal(0f, Host.mAxisH);
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void PauseThenContinueOrQuitCancelGoesOn()
    {
        GameHarness.Reset();
        StartRace(1);
        // Pause sets timeScale to 0, and Continue hides the pause page and sets it back to 1.
        GameHarness.Tap("UIPRaceMenu/BtnPause");
        Assert.True(Shown("UIPMissionPause"));
        Assert.Equal(0f, Time.timeScale);
        GameHarness.Tap("UIPMissionPause/BtnContinue");
        Assert.False(Shown("UIPMissionPause"));
        Assert.Equal(1f, Time.timeScale);
        GameHarness.Tap("UIPRaceMenu/BtnPause");
        // Quit swaps the pause page for the quit tip and keeps time stopped. Cancel closes the tip
        // and lets time run again.
        GameHarness.Tap("UIPMissionPause/BtnQuit");
        Assert.False(Shown("UIPMissionPause"));
        Assert.True(Shown("UIPQuitTip"));
        Assert.Equal(0f, Time.timeScale);
        GameHarness.Tap("UIPQuitTip/BtnCancel");
        Assert.False(Shown("UIPQuitTip"));
        Assert.Equal(1f, Time.timeScale);
        // pTimeEscape must grow over one second, showing that the race clock runs again after the
        // cancel.
        float t = LogicGame.instance.pTimeEscape;
        GameHarness.Run(1);
        Assert.True(LogicGame.instance.pTimeEscape > t);
        Assert.Empty(GameHarness.mErrors);
    }

    /// <summary>
    /// Walks pause, quit and Ok for the given mission, then waits up to 10 for the named game
    /// state. At that point the host is gone and timeScale is 1.
    /// </summary>
    private static void QuitToChoose(uint missionId, string state)
    {
        GameHarness.Reset();
        StartRace(missionId);
        GameHarness.Tap("UIPRaceMenu/BtnPause");
        GameHarness.Tap("UIPMissionPause/BtnQuit");
        GameHarness.Tap("UIPQuitTip/BtnOk");
        GameHarness.RunUntil(() => GameStateMgr.instance.pCurState.pStateName == state, 10f);
        Assert.Null(LogicGame.instance.pPlayerHost);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void PauseQuitOkGoesToMissionOrEndlessChoose()
    {
        // Mission 1 returns to GSMissionChoose and mission 5 to GSEndlessChoose, each run with its
        // own Reset.
        QuitToChoose(1, "GSMissionChoose");
        QuitToChoose(5, "GSEndlessChoose");
    }

    [Fact]
    public void ComboShowsActionThenCountThenHides()
    {
        GameHarness.Reset();
        StartRace(1);
        // Waits for the combo page to be hidden so that the next tap starts a fresh combo.
        GameHarness.RunUntil(() => !Shown("UIPCombo"), 10f);
        GameHarness.Tap("UIPRaceMenu/BtnN2O");
        // The first item shows only the action text. A second item right after it shows the count
        // as x1. The page hides again within 6 s.
        Assert.Equal("Nitro!", Text("UIPCombo/TxtAction"));
        Assert.False(Shown("UIPCombo/TxtCount"));
        GameHarness.Tap("UIPRaceMenu/BtnYinshen");
        Assert.Equal("x1", Text("UIPCombo/TxtCount"));
        Assert.True(Shown("UIPCombo/TxtCount"));
        GameHarness.RunUntil(() => !Shown("UIPCombo"), 6f);
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void AimedHostLosesControlAfterCountDown()
    {
        GameHarness.Reset();
        StartRace(1);
        LogicGame.instance.TriggerAimHost();
        // The host still has control at 2.8 s and has lost it by 3.2 s, so the countdown ends
        // between the two. The hit takes 25 hp from full.
        GameHarness.Run(2.8f);
        Assert.False(Host.mIsLoseControl);
        GameHarness.Run(0.4f);
        Assert.True(Host.mIsLoseControl);
        Assert.Equal(Host.pMaxHp - 25, Host.pHp);
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void PetSmallBoostEndsAfterItsShortWindow()
    {
        GameHarness.Reset();
        StartRace(1);
        // As NPC.OnEndDrift sets them for pet 40006: a 0.3 s boost.
        Host.addSmallSpeedUpMul_pet = 1.2f;
        Host.addSmallSpeedUpDecreaseTime = 0.3f;
        Host.TriggerSmallSpeedUp();
        // The boost is still on at 0.25 s and off at 0.35 s, which brackets the 0.3 s set above.
        // When it ends, addSmallSpeedUpDecreaseTime is put back to 1.
        GameHarness.Run(0.25f);
        Assert.True(Host.mSmallSpeedUp);
        GameHarness.Run(0.1f);
        Assert.False(Host.mSmallSpeedUp);
        Assert.Equal(1f, Host.addSmallSpeedUpDecreaseTime);
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void HurtRivalAheadShowsItsHpBarUntilItsCharacterIsGone()
    {
        GameHarness.Reset();
        StartRace(1);
        GameHarness.Run(1);
        // A rival ahead of the host: a lower ranking number.
        NPC rival = LogicGame.instance.mPlayersList.Find(p => p.pIsAi && p.pAI_id != 0 && Rank(p) < Rank(Host));
        // Each rival's bar is a child named EnemyHpTips followed by that rival's AI id.
        string bar = "UIPRaceMenu/HpTips_BG/EnemyHpTips" + rival.pAI_id;
        // After 30 damage and one frame the bar shows, and its slider value equals the rival's pHp
        // as a float.
        rival.Onhurt(30);
        GameHarness.Run(GameHarness.FRAME_TIME);
        Assert.True(Shown(bar));
        Assert.Equal((float)rival.pHp, PlayerHost.FindTarget(bar + "/hp").GetComponent<UISlider>().pValue);
        // While the rival's pCharacterGo is set, HideEnemyHpTips leaves the bar shown. Only after
        // it is null does the same call hide the bar.
        LogicGame.instance.mUIPage.HideEnemyHpTips(rival.pAI_id, rival);
        Assert.True(Shown(bar));
        rival.pCharacterGo = null;
        LogicGame.instance.mUIPage.HideEnemyHpTips(rival.pAI_id, rival);
        Assert.False(Shown(bar));
        Assert.Empty(GameHarness.mErrors);
    }

    // A hit kills the host: NPC.CheckIfReLive -> ShowReLive -> Revive gift.
    private static void DieToReviveGift()
    {
        GameHarness.Reset();
        StartRace(1);
        // With hp at 10, one aim hit (25 in AimedHostLosesControlAfterCountDown) is enough to
        // kill, and pHp ends at 0 rather than below it.
        Host.pHp = 10;
        LogicGame.instance.TriggerAimHost();
        GameHarness.RunUntil(() => Shown("UIPGift"), 8f);
        Assert.Equal("Revive", Text("UIPGift/TxtTitle"));
        Assert.True(LogicGame.instance.pIsReLiveUI);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0, Host.pHp);
    }

    [Fact]
    public void ReviveGiftCloseEndsRaceAsLoss()
    {
        DieToReviveGift();
        // Closing without buying ends the race. The archive's win count stays 0, the relive flag
        // clears and timeScale returns to 1.
        GameHarness.Tap("UIPGift/BtnClose");
        Assert.True(LogicGame.instance.mRaceOver);
        Assert.Equal(0u, PlayerArchiveMgr.instance.pPlayerArchiveInfo.pMissionWinAccCnt);
        Assert.False(LogicGame.instance.pIsReLiveUI);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void ReviveGiftPurchaseRefusedUnpaidRevivesWhenPaid()
    {
        DieToReviveGift();
        // While unpaid, the buy tap changes nothing: the page stays, hp stays 0, time stays
        // stopped and no purchase is recorded. Once paid, the same tap revives the host to pMaxHp
        // and records the Revive gift.
        GameHarness.Tap("UIPGift/BtnBuy");
        Assert.True(Shown("UIPGift"));
        Assert.Equal(0, Host.pHp);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(LogicGiftSystem.instance.IsEverBuy(EGiftID.Revive));
        StoreService.instance.SetPaidForTest(true);
        GameHarness.Tap("UIPGift/BtnBuy");
        Assert.False(Shown("UIPGift"));
        Assert.Equal(Host.pMaxHp, Host.pHp);
        Assert.False(LogicGame.instance.pIsReLiveUI);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(LogicGiftSystem.instance.IsEverBuy(EGiftID.Revive));
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void BuyReLivePaysDiamondsAndRefusesWhenShort()
    {
        DieToReviveGift();
        PlayerArchiveInfo info = PlayerArchiveMgr.instance.pPlayerArchiveInfo;
        // RequestReLive costs 10 diamonds here. With 9 it returns PC_NOT_ENOUGH_MONEY and leaves
        // diamonds and hp unchanged. With exactly 10 it succeeds, leaves 0 diamonds, restores full
        // hp and counts one relive.
        info.pDiamond = 9;
        Assert.Equal(EPayResultCode.PC_NOT_ENOUGH_MONEY, LogicGame.instance.RequestReLive());
        Assert.Equal(9u, info.pDiamond);
        Assert.Equal(0, Host.pHp);
        info.pDiamond = 10;
        Assert.Equal(EPayResultCode.PC_SUCCESS, LogicGame.instance.RequestReLive());
        Assert.Equal(0u, info.pDiamond);
        Assert.Equal(Host.pMaxHp, Host.pHp);
        Assert.Equal(1u, LogicGame.instance.pReLiveCnt);
        Assert.Empty(GameHarness.mErrors);
    }
}
