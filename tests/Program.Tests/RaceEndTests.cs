/*
 * Plays races to their end and checks the finish pages, the awards and the saved progress. Begin
 * resets the harness, clears the shared log, runs an optional setup and starts the mission,
 * tapping away the mission tip if it appears. Tests then lose mission 4 by capping the host's
 * speed, or end the race at once with FinishGame or FinishEndless. mLog collects every message
 * logged through Unity, and the tests search it for game-state, tip and upload lines. Coins gives
 * the expected coin awards by scaling a base figure with the character's coin multiplier.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using Xunit;
using static GameHarness;

// The end of a race: lose and win pages, awards, unlocks, gun trial, fail helper, endless payout.
public class RaceEndTests
{
    /// <summary>
    /// Shared by all tests of the class and cleared in Begin. Only the condition text is stored;
    /// stack traces and log types are dropped.
    /// </summary>
    static readonly List<string> mLog = new List<string>();

    static RaceEndTests()
    {
        // A static constructor runs once for the type, so the handler is added once however many
        // tests run.
        Application.logMessageReceived += (condition, stackTrace, type) => mLog.Add(condition);
    }

    static PlayerArchiveInfo Archive { get { return PlayerArchiveMgr.instance.pPlayerArchiveInfo; } }

    // A new player past the first-game guide, in the started race of the mission.
    static void Begin(uint missionId, Action setup = null)
    {
        GameHarness.Reset();
        mLog.Clear();
        Archive.pIsFirstInGame = false;
        // setup runs after Reset and before StartMission, so a VIP level or a probation flag it
        // sets is in place when the race is built.
        setup?.Invoke();
        GameHarness.StartMission(missionId);
        // Waits for either the tip page or the race start, since a mission may skip the tip. The
        // second wait covers the race starting after the tip's OK.
        GameHarness.RunUntil(() => Visible<UIPMissionTip>() || LogicGame.instance.mStartRace, 10f);
        if (Visible<UIPMissionTip>())
        {
            GameHarness.Tap("UIPMissionTip/BtnOK");
        }
        GameHarness.RunUntil(() => LogicGame.instance.mStartRace, 10f);
    }

    // Runs mission 4 with a host too slow to finish, past its deadline, until the finish page
    // and the page after it show.
    static void LoseTimedMission()
    {
        LogicGame.instance.pPlayerHost.mMaxSpeed = 10f;
        GameHarness.RunUntil(() => LogicGame.instance.mRaceOver, 130f);
        GameHarness.RunUntil(() => Visible<UIPFinishMission>(), 5f);
        GameHarness.Run(1.5f);
    }

    static bool Visible<T>() where T : UGUI.UIPageCore
    {
        T page = UIPageSystem.instance.GetUIPage<T>();
        // GetUIPage may give null for a page that was never created, and that counts as not
        // visible.
        return page != null && page.pVisible;
    }

    static MissionArchiveInfo Mission(uint id)
    {
        return PlayerArchiveMgr.instance.GetMissionArchive(id);
    }

    static uint Coin()
    {
        return PlayerArchiveMgr.instance.GetItemArchiveInfo(90001).pCount;
    }

    static uint Coins(uint baseCoin)
    {
        // For example, a multiplier of 1.2 and a base of 650 give 780. Mathf.Round sends halves to
        // the even number, so 2.5 becomes 2.
        return (uint)Mathf.Round(LogicGame.instance.pCharacterCoinMul * baseCoin);
    }

    [Fact]
    public void LostMissionShowsLoseTipZeroAwardsAndGunTrial()
    {
        Begin(4);
        uint coin = Coin();
        LogicGame.instance.pPlayerHost.mMaxSpeed = 10f;
        // Waits for the finish tip first so its lose image can be checked. LoseTimedMission then
        // carries the run on to the finish page.
        GameHarness.RunUntil(() => Visible<UIPFinishTip>(), 130f);
        Assert.True(Shown("UIPFinishTip/ImgLose"));
        Assert.False(Shown("UIPFinishTip/ImgWin"));
        LoseTimedMission();

        Assert.True(Shown("UIPFinishMission/ImgLose"));
        Assert.False(Shown("UIPFinishMission/Stars/ImgStar1"));
        // After a loss every award reads 0 and no star shows. The coin balance is unchanged and
        // mission 5 stays locked. The gun trial page shows instead of the fail helper.
        foreach (string award in "Coin BaseCoin Score Crystal BaseCrystal Chest Fragment BaseFragment".Split(' '))
        {
            Assert.Equal("0", Text("UIPFinishMission/Award/Txt" + award));
        }
        Assert.True(Visible<UIPGunProbation>());
        Assert.False(Visible<UIPMissionFailHelper>());
        Assert.Equal(coin, Coin());
        Assert.NotEqual(0u, Mission(5).pIsLock);
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void GunTrialRestartsWithTrialGunThenRealGunBack()
    {
        Begin(4);
        uint realGun = Archive.pCurGunId;
        LoseTimedMission();
        // Accepting the trial passes through GSReRaceMid and restarts mission 4 with
        // pProbationGunId as the current gun.
        GameHarness.Tap("UIPGunProbation/BtnOK");
        GameHarness.RunUntil(() => GameStateMgr.instance.pCurState.pStateName == "GSRace" && LogicGame.instance.mStartRace, 15f);

        Assert.Contains("[GameState] activate GSReRaceMid (from GSRace)", mLog);
        Assert.Equal(4u, LogicGame.instance.pCurMissionInfo.pItemId);
        Assert.Equal(LogicGame.instance.pProbationGunId, Archive.pCurGunId);

        // Losing the trial race puts the real gun back and sets pIsFirstGunProbation, and neither
        // follow-up page shows.
        LoseTimedMission();
        Assert.Equal(realGun, Archive.pCurGunId);
        Assert.True(Archive.pIsFirstGunProbation);
        Assert.False(Visible<UIPGunProbation>());
        Assert.False(Visible<UIPMissionFailHelper>());
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void FailHelperButtonsRouteAndBtn3LockedBelow11()
    {
        foreach (string[] route in new[] { new[] { "Btn1", "GSGunChoose" }, new[] { "Btn2", "GSCharacterChoose" }, new[] { "Btn3", "GSSkill" } })
        {
            // With pIsFirstGunProbation set before the race, the loss opens the fail helper
            // instead of the gun trial.
            Begin(4, () => Archive.pIsFirstGunProbation = true);
            LoseTimedMission();
            Assert.True(Visible<UIPMissionFailHelper>());
            if (route[0] == "Btn3")
            {
                // While mission 11 is locked, Btn3 only logs the lock tip. Two seconds later the
                // helper is still open and the state is still GSRace.
                GameHarness.Tap("UIPMissionFailHelper/Img_Bg/Btn3");
                Assert.Contains("[Tips] " + TextSystem.instance.pGameText.GetData("FailMisssionHelper.TipsLock"), mLog);
                GameHarness.Run(2f);
                Assert.True(Visible<UIPMissionFailHelper>());
                Assert.Equal("GSRace", GameStateMgr.instance.pCurState.pStateName);
                // A player who has opened mission 11 replays mission 4.
                Mission(11).pIsLock = 0;
            }
            // Each button is checked in a fresh Begin: Btn1 leads to GSGunChoose, Btn2 to
            // GSCharacterChoose and the unlocked Btn3 to GSSkill.
            GameHarness.Tap("UIPMissionFailHelper/Img_Bg/" + route[0]);
            GameHarness.RunUntil(() => GameStateMgr.instance.pCurState.pStateName == route[1], 5f);
            Assert.Empty(GameHarness.mErrors);
        }
    }

    [Fact]
    public void WonFirstPassPaysUnlocksAndSavesNextMission()
    {
        Begin(4);
        uint coin = Coin();
        // FinishGame(true) wins at rank 1 without driving, and with no stars held it counts as the
        // first pass.
        LogicGame.instance.FinishGame(true);
        Assert.Equal(1, LogicGame.instance.pCurRank);
        Assert.True(LogicGame.instance.pIfFirstPass);
        GameHarness.RunUntil(() => Visible<UIPFinishMission>(), 5f);
        GameHarness.Run(1.5f);

        Assert.True(Shown("UIPFinishMission/ImgWin"));
        Assert.True(Shown("UIPFinishMission/Stars/ImgStar3"));
        // The first pass pays 650 base coins scaled, 6 crystals and 2 fragments. The balance grows
        // by the race's pCoin plus the scaled base coins.
        Assert.Equal(Coins(650).ToString(), Text("UIPFinishMission/Award/TxtBaseCoin"));
        Assert.Equal("6", Text("UIPFinishMission/Award/TxtBaseCrystal"));
        Assert.Equal("2", Text("UIPFinishMission/Award/TxtBaseFragment"));
        Assert.Equal(coin + LogicGame.instance.pCoin + Coins(650), Coin());
        Assert.True(Visible<UIPRandomReward>());
        Assert.False(Visible<UIPGunProbation>());
        Assert.Empty(GameHarness.mErrors);

        GameHarness.Restart();
        // After Restart the archive holds 3 stars on mission 4, mission 5 unlocked and mission 7
        // locked. After Boot the current mission is 6.
        Assert.Equal(3, Mission(4).pStarCnt);
        Assert.Equal(0u, Mission(5).pIsLock);
        Assert.NotEqual(0u, Mission(7).pIsLock);
        GameHarness.Boot();
        Assert.Equal(6u, LogicGame.instance.pCurMissionInfo.pItemId);
    }

    [Fact]
    public void WonReplayPaysCommonAwardsAndUnlocksNothing()
    {
        Begin(4);
        // The player passed mission 4 before with 3 stars.
        Mission(4).pStarCnt = 3;
        LogicGame.instance.FinishGame(true);
        Assert.False(LogicGame.instance.pIfFirstPass);
        // With stars already held, the win pays 210 base coins scaled, 1 crystal and no fragments,
        // and mission 5 stays locked.
        Assert.Equal(Coins(210), LogicGame.instance.mBaseCoinCnt);
        GameHarness.RunUntil(() => Visible<UIPFinishMission>(), 5f);
        GameHarness.Run(1.5f);
        Assert.Equal("1", Text("UIPFinishMission/Award/TxtBaseCrystal"));
        Assert.Equal("0", Text("UIPFinishMission/Award/TxtBaseFragment"));
        Assert.NotEqual(0u, Mission(5).pIsLock);
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void VipLevelsMultiplyTheWinAwards()
    {
        // Mission 4's first pass: 650 coins and 6 crystals before VIP.
        uint[] coins = { 910, 1105, 1105, 1300 };
        // VIP 1 to 4 turn 650 coins into 910, 1105, 1105 and 1300, which is 1.4, 1.7, 1.7 and 2
        // times. Crystals go from 6 to 6, 6, 8 and 12.
        string[] crystals = { "6", "6", "8", "12" };
        for (int vip = 1; vip <= 4; vip++)
        {
            // The lambda captures vip, but Begin calls it before the next pass, so each race reads
            // its own level.
            Begin(4, () => PlayerPrefs.SetInt("VipLevel", vip));
            LogicGame.instance.FinishGame(true);
            Assert.Equal(Coins(coins[vip - 1]), LogicGame.instance.mBaseCoinCnt);
            GameHarness.RunUntil(() => Visible<UIPFinishMission>(), 5f);
            GameHarness.Run(1.5f);
            Assert.Equal(crystals[vip - 1], Text("UIPFinishMission/Award/TxtBaseCrystal"));
            Assert.Empty(GameHarness.mErrors);
        }
    }

    [Fact]
    public void DoubleCoinGiftDoublesTheWinCoins()
    {
        Begin(4);
        // The store is marked paid before buying. The win's base coins are then twice the scaled
        // 650.
        StoreService.instance.SetPaidForTest(true);
        Assert.True(LogicGiftSystem.instance.BuyGift(EGiftID.BuyDoubleCoin));
        LogicGame.instance.FinishGame(true);
        Assert.Equal(2 * Coins(650), LogicGame.instance.mBaseCoinCnt);
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void WinsBeforeMissions6_11_21_31ShowTheNewFunctionPage()
    {
        // Wins on missions 4, 10, 20 and 30 each open the new-function page with the tip text
        // named beside them. Closing it hides it within a second.
        string[][] unlocks = { new[] { "4", "UnlockPet" }, new[] { "10", "UnlockSkill" }, new[] { "20", "UnlockEndlessMap2" }, new[] { "30", "UnlockEndlessMap3" } };
        foreach (string[] unlock in unlocks)
        {
            Begin(uint.Parse(unlock[0]));
            LogicGame.instance.FinishGame(true);
            Assert.True(Visible<UIPGetNewFunction>());
            Assert.Contains(TextSystem.instance.pGameText.GetData("NewFunctionTip." + unlock[1]), Text("UIPGetNewFunction/TxtContent"));
            GameHarness.Tap("UIPGetNewFunction/BtnClose");
            GameHarness.Run(1f);
            Assert.False(Visible<UIPGetNewFunction>());
            Assert.Empty(GameHarness.mErrors);
        }
    }

    [Fact]
    public void EndlessEndBonusesBestScorePerMapAndPayout()
    {
        float[] mapMul = { 1f, 1.5f, 2f };
        float[] scoreMul = { 101.3f, 131.3f, 161.3f };
        uint[] missions = { 5, 25, 35 };
        uint[] commonCoin = { 225, 525, 675 };
        uint[] rankScore = { 800, 500, 350, 220, 100, 50 };
        for (int map = 1; map <= 3; map++)
        {
            Begin(missions[map - 1]);
            // Map 3 ends early: its time bonus takes the base coins past the 1500 cap.
            GameHarness.Run(map < 3 ? 60f : 10f);
            float mul = mapMul[map - 1];
            // The expected score is the current score plus two bonuses. The time bonus is 80000
            // times the map multiplier, divided by the elapsed time, truncated to uint, multiplied
            // by the map's score multiplier and truncated again. The rank bonus is built the same
            // way from rankScore at the current rank. For example, on map 1 with pTimeEscape at
            // 60: 80000 / 60 is 1333.33, truncated to 1333, and times 101.3 that is 135032.9,
            // truncated to 135032.
            uint score = LogicEndless.instance.pCurScore + (uint)((float)(uint)(80000 * mul / LogicGame.instance.pTimeEscape) * scoreMul[map - 1])
                + (uint)((float)(uint)(rankScore[LogicGame.instance.pCurRank - 1] * mul) * scoreMul[map - 1]);
            uint coin = Coin();

            LogicGame.instance.FinishEndless();
            // FinishEndless must land on the same score and store it as this map's best. The sum
            // check then forces the other two bests, which are uints, to 0.
            Assert.Equal(score, LogicEndless.instance.pCurScore);
            uint[] best = { Archive.pMap1BestScore, Archive.pMap2BestScore, Archive.pMap3BestScore };
            Assert.Equal(score, best[map - 1]);
            Assert.Equal(score, best[0] + best[1] + best[2]);
            if (map < 3)
            {
                // Below the cap, the base coins are the map's common coins plus one per whole 1000
                // points, then scaled. For example, map 1 with 135032 points gives 225 + 135 = 360
                // before scaling.
                Assert.Equal(Coins(commonCoin[map - 1] + score / 1000), LogicGame.instance.mBaseCoinCnt);
            }
            else
            {
                // For map 3 only a range is checked: the scaled values of 1600 and 1699.
                Assert.InRange(LogicGame.instance.mBaseCoinCnt, Coins(1600), Coins(1699));
            }
            Assert.Equal(coin + LogicGame.instance.pCoin + LogicGame.instance.mBaseCoinCnt, Coin());
            GameHarness.RunUntil(() => Visible<UIPFinishMission>(), 5f);
            // The score upload is checked only through the log line that names this map.
            Assert.Contains(mLog, line => line.StartsWith("[ScoreBoard stand-in] Upload map " + map));
            Assert.Empty(GameHarness.mErrors);
        }
    }
}
