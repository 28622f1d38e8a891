// Stand-in for the Unity player: boots the game (a GameObject with MainObj), runs frames at a fixed
// 1/30 s step and takes typed touches from standard input, one command per line:
//   wait SECONDS | tap PATH | hold PATH | release PATH | show | quit
// PATH is "<page name>/<path below the page>", e.g. UIPRaceMenu/BtnN2O. The log goes to standard output.
// The map scenes are not written, so it lays a flat ground strip under the race's checkpoints.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UGUI;
using UnityEngine;
using UnityEngine.EventSystems;

public static class PlayerHost
{
    private const int FramesPerSecond = 30;
    private const float FrameTime = 1f / FramesPerSecond;
    // Wide enough for the AI's lanes; each strip is as much longer to close the gaps at the turns.
    private const float GroundWidth = 40f;

    // The first checkpoint of the race that the ground was laid for.
    private static CheckPoint sGroundFor;

    public static int Main(string[] args)
    {
        PlayerPrefs.Folder = Directory.GetCurrentDirectory();
        Resources.RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        new GameObject("MainObj").AddComponent<MainObj>();
        Tick();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.Out.WriteLine("> " + line);
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            if (command == "quit") break;
            switch (command)
            {
                case "wait":
                    Wait(arg);
                    break;
                case "tap":
                    Pointer(arg, true, true);
                    break;
                case "hold":
                    Pointer(arg, true, false);
                    break;
                case "release":
                    Pointer(arg, false, true);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.Out.WriteLine("error: unknown command '" + command + "'");
                    break;
            }
            Tick();
        }
        // Unity writes PlayerPrefs to disk when the application quits.
        PlayerPrefs.Save();
        return 0;
    }

    private static void Wait(string arg)
    {
        float seconds;
        if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            Console.Out.WriteLine("error: wait needs a number of seconds");
            return;
        }
        int frames = (int)Math.Round(seconds * FramesPerSecond);
        for (int i = 0; i < frames; i++) Tick();
    }

    // One frame; then, once a new race has read its checkpoints, the ground under them.
    public static void Tick()
    {
        FrameLoop.Tick(FrameTime);
        if (!LogicGame.isInstanceExist) return;
        List<CheckPoint> cps = LogicGame.instance.mCheckPointList;
        if (cps.Count == 0 || cps[0] == sGroundFor) return;
        sGroundFor = cps[0];
        // A scene object, so the next scene load clears it as it clears the scene's own.
        Transform root = new GameObject("Ground").transform;
        for (int i = 0; i < cps.Count; i++)
        {
            Vector3 from = cps[i].mPoint;
            Vector3 to = cps[(i + 1) % cps.Count].mPoint;
            GameObject strip = new GameObject("Ground001");
            strip.layer = LayerMask.NameToLayer("ground");
            strip.transform.SetParent(root, false);
            strip.transform.position = (from + to) * 0.5f;
            strip.transform.rotation = Quaternion.LookRotation(to - from);
            BoxCollider box = strip.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, -0.5f, 0f);
            box.size = new Vector3(GroundWidth, 1f, Vector3.Distance(from, to) + GroundWidth);
        }
    }

    // The object at PATH: the first segment names an active page, the rest is a path below it.
    public static GameObject FindTarget(string path)
    {
        int slash = path.IndexOf('/');
        string pageName = slash < 0 ? path : path.Substring(0, slash);
        string rest = slash < 0 ? null : path.Substring(slash + 1);
        foreach (UIPageCore page in UnityEngine.Object.FindObjectsOfType<UIPageCore>())
        {
            if (page.name != pageName) continue;
            Transform t = rest == null ? page.transform : page.transform.Find(rest);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    public static void Pointer(string path, bool down, bool up)
    {
        GameObject target = FindTarget(path);
        if (target == null)
        {
            Console.Out.WriteLine("error: no object at " + path);
            return;
        }
        if (!target.activeInHierarchy)
        {
            Console.Out.WriteLine("error: " + path + " is not active");
            return;
        }
        PointerEventData data = new PointerEventData(EventSystem.current);
        data.pointerId = 0;
        data.position = target.transform.position;
        data.pressPosition = data.position;
        data.pointerEnter = target;
        if (down)
        {
            data.eligibleForClick = true;
            data.pointerPress = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
        }
        if (up)
        {
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
            if (down)
            {
                data.clickCount = 1;
                ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
            }
        }
    }

    private static void Show()
    {
        foreach (UIPageCore page in UnityEngine.Object.FindObjectsOfType<UIPageCore>())
        {
            Console.Out.WriteLine(page.name);
            ShowChildren(page.transform, "");
        }
    }

    private static void ShowChildren(Transform parent, string prefix)
    {
        foreach (Transform child in parent)
        {
            if (!child.gameObject.activeInHierarchy) continue;
            string path = prefix + child.name;
            if (child.GetComponent<UIControl>() != null)
            {
                StringBuilder sb = new StringBuilder("  " + path);
                UIText text = child.GetComponent<UIText>();
                if (text != null) sb.Append(" \"" + text.pText + "\"");
                UIImage image = child.GetComponent<UIImage>();
                if (image != null) sb.Append(" [" + (image.pSprite != null ? image.pSprite.name : "no sprite") + "]");
                Console.Out.WriteLine(sb.ToString());
            }
            ShowChildren(child, path + "/");
        }
    }
}
