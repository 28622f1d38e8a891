/*
 * Checks the game end to end through GameHarness. Every test first calls Reset for a new world and
 * player, and most then boot into a mission with Boot or StartMission. They advance frames of 1/30
 * s with Run and RunUntil, tap controls by "Page/child" path, and read UI text or the game's
 * singletons. The first two tests read the XML config cursor directly instead of booting.
 * CloseTipAndStart needs a mission already booted. Each test ends by checking the logged errors:
 * none, except in the missing-node test, which expects exactly one.
 */
using System.Collections.Generic;
using System.Linq;
using UGUI;
using UnityEngine;
using Xunit;
using static GameHarness;

/// <summary>
/// The XML config reader, and the start of a race: boot, a state change through the blank scene,
/// the player archive across a restart and a mode's end rule.
/// </summary>
public class ConfigAndStartTests
{
    /// <summary>
    /// True as soon as PlayerHost.FindTarget finds an object at the path, active or not;
    /// GameHarness.Shown also requires activeInHierarchy.
    /// </summary>
    private static bool Visible(string page)
    {
        return PlayerHost.FindTarget(page) != null;
    }

    /// <summary>
    /// Closes the mode tip (and the first-game teach page, if it follows) and runs to the start.
    /// </summary>
    private static void CloseTipAndStart()
    {
        GameHarness.RunUntil(() => Visible("UIPMissionTip"), 6f);
        GameHarness.Tap("UIPMissionTip/BtnOK");
        if (Visible("UIPFirstGameTeach"))
        {
            GameHarness.Tap("UIPFirstGameTeach/BtnClose");
        }
        GameHarness.RunUntil(() => LogicGame.instance.mStartRace, 4f);
    }

    [Fact]
    public void ConfigCursorReadsNestedElementsAttributesAndText()
    {
        GameHarness.Reset();
        // The cursor calls pair up as asserted here: FindAndEnterNode finds a node and steps into
        // it, FindChildNode moves to a child without entering it, IntoNode enters the current
        // child and OutNode steps back up.
        ConfigXml item = new ConfigXml("Config/Item");
        Assert.True(item.FindAndEnterNode("Item"));
        Assert.True(item.FindAndEnterNode("Characters"));
        Assert.True(item.FindChildNode("Character"));
        Assert.True(item.IntoNode());
        Assert.Equal("20001", item.GetAttrib("ItemId"));
        Assert.True(item.FindChildNode("Level"));
        // The second FindChildNode call moves on to the second Level child, the same element that
        // the XMLNode path below reaches with Level>1, so its SkillOneValue is 120.
        Assert.True(item.FindChildNode("Level"));
        Assert.Equal("120", item.GetChildAttrib("SkillOneValue"));
        // After stepping out of the first Character, the next FindChildNode lands on the second
        // Character, whose ItemId is 20002.
        Assert.True(item.OutNode());
        Assert.True(item.FindChildNode("Character"));
        Assert.Equal("20002", item.GetChildAttrib("ItemId"));

        ConfigXml text = new ConfigXml("Config/Text");
        Assert.True(text.FindAndEnterNode("Texts"));
        Assert.True(text.FindChildNode("Text"));
        // GetChildData reads the text of the found child without entering it; after IntoNode,
        // FindNode("Text") moves on to the next Text sibling and FindNode() with no name to the
        // sibling after that.
        Assert.Equal("Speed Race", text.GetChildData());
        Assert.True(text.IntoNode());
        Assert.Equal("Mission.JingSuSai.Text", text.GetAttrib("key"));
        Assert.True(text.FindNode("Text"));
        Assert.Equal("Head-to-Head", text.GetData());
        Assert.True(text.FindNode());
        Assert.Equal("Mission.TaoTaiSai.Text", text.GetAttrib("key"));

        // In these paths names and indices alternate, joined by '>'; a final "@name" reads an
        // attribute and "_text" reads the element's text, e.g. Texts>0>Text>1>_text is the second
        // Text, "Head-to-Head".
        XMLNode doc = item.mXmlRootNode.GetNode();
        Assert.Equal("20001", doc.GetValue("Item>0>Characters>0>Character>0>@ItemId"));
        Assert.Equal("120", doc.GetValue("Item>0>Characters>0>Character>0>Level>1>@SkillOneValue"));
        Assert.Equal("Head-to-Head", text.mXmlRootNode.GetNode().GetValue("Texts>0>Text>1>_text"));
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void MissingConfigNodeFailsAndStepsOut()
    {
        GameHarness.Reset();
        ConfigXml item = new ConfigXml("Config/Item");
        Assert.True(item.FindAndEnterNode("Item"));
        Assert.True(item.FindAndEnterNode("Characters"));
        // A failed lookup also steps the cursor out a level, so the node name becomes "Item"
        // rather than "Characters", and it logs exactly the one error counted at the end.
        Assert.False(item.FindAndEnterNode("NoSuchNode"));
        Assert.Equal("Item", item.GetNodeName());
        // Back at the Item level, the next section is still found.
        Assert.True(item.FindAndEnterNode("Pets"));
        Assert.True(item.FindChildNode("Pet"));
        Assert.Equal("40001", item.GetChildAttrib("ItemId"));
        Assert.Single(GameHarness.mErrors);
    }

    [Fact]
    public void BootRunsTheNewPlayersFirstRace()
    {
        GameHarness.Reset();
        GameHarness.Boot();
        Assert.Equal("Map1", Application.loadedLevelName);
        Assert.Equal("Speed Race", Text("UIPRaceMenu/TimeUnit/TxtRaceMode"));
        Assert.True(Shown("UIPRaceMenu/TimeUnit"));
        // The lap label is compared as the literal string, three spaces included.
        Assert.Equal("0   2", Text("UIPRaceMenu/TxtLap"));

        GameHarness.RunUntil(() => Visible("UIPMissionTip"), 6f);
        Assert.Equal("Speed Race", Text("UIPMissionTip/TxtTitle"));
        GameHarness.Tap("UIPMissionTip/BtnOK");
        // A new player always gets the teach page after the tip, so it is tapped without the check
        // CloseTipAndStart makes; the race has still not started right after these taps.
        GameHarness.Tap("UIPFirstGameTeach/BtnClose");
        Assert.False(LogicGame.instance.mStartRace);
        GameHarness.RunUntil(() => LogicGame.instance.mStartRace, 4f);

        List<NPC> racers = LogicGame.instance.mPlayersList;
        Assert.Equal(5, racers.Count(r => r.pIsAi));
        Assert.NotNull(LogicGame.instance.pPlayerHost.pPet);
        Assert.All(racers, r => Assert.True(r.mEngineSound.pIsPlaying));
        string time = Text("UIPRaceMenu/RaceProgress/TxtTime");
        // Run(5) is 150 frames, enough for the race clock text to change.
        GameHarness.Run(5);
        Assert.NotEqual(time, Text("UIPRaceMenu/RaceProgress/TxtTime"));
        Assert.EndsWith("6", Text("UIPRaceMenu/TxtRanking"));
        Assert.Contains(LogicGame.instance.mPlayersList, r => r.pIsPingminChe);
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void QuitLoadsTheNextStateThroughTheBlankScene()
    {
        GameHarness.Reset();
        GameHarness.StartMission(2);
        CloseTipAndStart();
        List<string> log = new List<string>();
        // The handler collects every log message so that the order of state and scene steps can be
        // checked; it is removed in finally so later tests do not keep adding to this list.
        Application.LogCallback onLog = (condition, stackTrace, type) => log.Add(condition);
        Application.logMessageReceived += onLog;
        try
        {
            GameHarness.Tap("UIPRaceMenu/BtnPause");
            GameHarness.Tap("UIPMissionPause/BtnQuit");
            GameHarness.Tap("UIPQuitTip/BtnOk");
            // The state switches as soon as the quit is confirmed, while the scene change only
            // starts through the blank scene in the frames that follow.
            Assert.Equal("GSMissionChoose", GameStateMgr.instance.pCurState.pStateName);
            GameHarness.RunUntil(() => Object.FindObjectsOfType<blankObj>().Length > 0, 1f);
            Assert.Equal("blank", Application.loadedLevelName);
            GameHarness.RunUntil(() => SceneMgr.instance.m_AsyncOp != null, 1f);
            // While in the blank scene, the next scene's async load is held with
            // allowSceneActivation false.
            Assert.False(SceneMgr.instance.m_AsyncOp.allowSceneActivation);
            GameHarness.RunUntil(() => Application.loadedLevelName == "UIMain", 1f);
            // 0.2 s is six more frames, so that the log entry for the state's activation is
            // written.
            GameHarness.Run(0.2f);
        }
        finally
        {
            Application.logMessageReceived -= onLog;
        }
        List<string> steps = log.Where(l => l.StartsWith("[GameState]") || l.StartsWith("[Scene] loaded")).ToList();
        // The old state is deactivated before UIMain loads, and the new state is activated only
        // after it.
        Assert.Equal(new[] { "[GameState] deactivate GSRace (to GSMissionChoose)", "[Scene] loaded UIMain",
            "[GameState] activate GSMissionChoose (from GSRace)" }, steps);
        Assert.Null(UI.UIPageSystem.instance.GetUIPage<UIPRaceMenu>());
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void ArchiveKeepsProgressAndSeenTipAcrossRestart()
    {
        GameHarness.Reset();
        GameHarness.StartMission(2);
        CloseTipAndStart();

        // Restart keeps the PlayerPrefs folder, so the booted game resumes mission 2 and, having
        // seen its tip, shows neither the tip nor the teach page.
        GameHarness.Restart();
        GameHarness.Boot();
        Assert.Equal(2u, LogicGame.instance.pCurMissionInfo.pItemId);
        GameHarness.RunUntil(() => LogicGame.instance.mStartRace, 9f);
        Assert.False(Visible("UIPMissionTip"));
        Assert.False(Visible("UIPFirstGameTeach"));
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void TimeTrialIsWonInTimeAndLostPastTheDeadline()
    {
        // A returning player's host, left to drive, finishes two laps before the 2:00 deadline.
        GameHarness.Reset();
        PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsFirstInGame = false;
        GameHarness.StartMission(4);
        CloseTipAndStart();
        // 119 s is counted from the race start that CloseTipAndStart waited for, so finishing here
        // is within the two-minute limit.
        GameHarness.RunUntil(() => LogicGame.instance.mRaceOver, 119f);
        Assert.Equal(TextSystem.instance.pGameText.GetData("Mission.Xianshi.Desc"), LogicGame.instance.mFinishGameTips);

        // A host too slow to reach the line loses when the clock runs out.
        GameHarness.Reset();
        PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsFirstInGame = false;
        GameHarness.StartMission(4);
        CloseTipAndStart();
        LogicGame.instance.pPlayerHost.mMaxSpeed = 10f;

        // Run(119) is 3570 frames and leaves the race running; 1.5 s more (45 frames) passes the
        // 120 s mark, and only then is the race over and the loss text set.
        GameHarness.Run(119);
        Assert.False(LogicGame.instance.mRaceOver);
        GameHarness.Run(1.5f);
        Assert.True(LogicGame.instance.mRaceOver);
        Assert.Equal(TextSystem.instance.pGameText.GetData("Mission.TaoTai.Fail.Desc"), LogicGame.instance.mFinishGameTips);
        Assert.Empty(GameHarness.mErrors);
    }
}
