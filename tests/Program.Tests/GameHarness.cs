using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps its systems in singletons and the Unity stand-in keeps one world, so tests run
// one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the player stand-in does: a new world, a MainObj that boots it, frames at
/// 1/30 s and taps on controls.
/// </summary>
public static class GameHarness
{
    public const float FRAME_TIME = 1f / 30f;

    /// <summary>
    /// Errors and exceptions the game logged since the last Reset (the frame loop logs an
    /// exception and goes on, as Unity does).
    /// </summary>
    public static readonly List<string> mErrors = new List<string>();

    static GameHarness()
    {
        Application.logMessageReceived += (condition, stackTrace, type) =>
        {
            if (type == LogType.Error || type == LogType.Exception)
            {
                mErrors.Add(condition + "\n" + stackTrace);
            }
        };
    }

    /// <summary>
    /// A new world and a new player: every object and singleton of the last test is gone, and
    /// PlayerPrefs lives in a fresh folder.
    /// </summary>
    public static void Reset()
    {
        FrameLoop.Reset();
        mErrors.Clear();
        Time.timeScale = 1f;
        foreach (Type type in typeof(MainObj).Assembly.GetTypes())
        {
            FieldInfo field = type.GetField("mInstance", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            if (field != null && !type.IsGenericTypeDefinition)
            {
                field.SetValue(null, null);
            }
        }
        LogicGame.mCtrMode = 0;
        PlayerPrefs.Folder = Path.Combine(Path.GetTempPath(), "ProgramTests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(PlayerPrefs.Folder);
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Simulates quitting and starting the game again: the world and the singletons go, the
    /// PlayerPrefs file stays and is read again.
    /// </summary>
    public static void Restart()
    {
        string folder = PlayerPrefs.Folder;
        Reset();
        PlayerPrefs.Folder = folder;
        PlayerPrefs.Reload();
    }

    /// <summary>
    /// Boots the game as the player does (MainObj starts the player's nearest mission) and runs
    /// until the race state is active.
    /// </summary>
    public static void Boot()
    {
        new GameObject("MainObj").AddComponent<MainObj>();
        RunUntil(() => LogicGame.isInstanceExist && LogicGame.instance.pPlayerHost != null, 10f);
    }

    /// <summary>
    /// Boots into the given mission: the archive has the missions before it passed and it open, so
    /// that it is the player's nearest mission, which MainObj starts.
    /// </summary>
    public static void StartMission(uint missionId)
    {
        for (uint id = 1; id <= missionId; id++)
        {
            MissionArchiveInfo info = PlayerArchiveMgr.instance.GetMissionArchive(id);
            info.pIsLock = 0;
            info.pStarCnt = (byte)(id < missionId ? 1 : 0);
        }
        PlayerArchiveMgr.instance.SaveMissionData(true);
        Boot();
        Assert.Equal(missionId, LogicGame.instance.pCurMissionInfo.pItemId);
    }

    public static void Run(float seconds)
    {
        int frames = (int)Math.Round(seconds / FRAME_TIME);
        for (int i = 0; i < frames; i++)
        {
            PlayerHost.Tick();
        }
    }

    /// <summary>
    /// Runs frames until the condition holds; fails the test if it does not within the time.
    /// </summary>
    public static void RunUntil(Func<bool> condition, float maxSeconds)
    {
        for (float t = 0; t < maxSeconds; t += FRAME_TIME)
        {
            if (condition())
            {
                return;
            }
            PlayerHost.Tick();
        }
        Assert.True(condition(), "condition not reached in " + maxSeconds + " s");
    }

    /// <summary>
    /// Whether the control at "Page/child/path" exists and is active.
    /// </summary>
    public static bool Shown(string path)
    {
        GameObject go = PlayerHost.FindTarget(path);
        return go != null && go.activeInHierarchy;
    }

    public static string Text(string path)
    {
        return PlayerHost.FindTarget(path).GetComponent<UGUI.UIText>().pText;
    }

    /// <summary>
    /// Pointer down, up and click on the control at "Page/child/path", as the player's tap.
    /// </summary>
    public static void Tap(string path)
    {
        Assert.NotNull(PlayerHost.FindTarget(path));
        PlayerHost.Pointer(path, true, true);
        PlayerHost.Tick();
    }
}
