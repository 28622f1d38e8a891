/*
 * Reads feature switches once, when instance is first used. The private constructor opens the
 * switch XML, enters its root and fills each property through ReadInt, which resets the child
 * position before searching for the named child. A missing root leaves every switch false or 0,
 * and a missing child reads as 0, so bool switches default to off.
 */
using UnityEngine;

/// <summary>
/// Feature switches, read once from Config/Switch.xml: each child of &lt;Switch&gt; holds an
/// integer (0 = off for the bool switches).
/// </summary>
public class LogicSwitch
{
    private static LogicSwitch mInstance;
    public static LogicSwitch instance { get { if (mInstance == null) mInstance = new LogicSwitch(); return mInstance; } }

    private const string CONFIG_PATH = "Config/Switch";

    public bool pShowPet { get; set; }
    public bool pEndlessBtnShow { get; set; }
    public bool pShowLuckyChest { get; set; }
    public int pAdType1B2 { get; set; }
    public int pAdType2B2 { get; set; }
    public int pAdType3B2 { get; set; }
    public int pAdType1B3 { get; set; }
    public int pAdType2B3 { get; set; }
    public int pAdType3B3 { get; set; }

    private LogicSwitch()
    {
        ConfigXml xml = new ConfigXml(CONFIG_PATH);
        if (!xml.FindAndEnterNode("Switch"))
        {
            return;
        }

        pShowPet = ReadInt(xml, "ShowPet") != 0;
        pEndlessBtnShow = ReadInt(xml, "EndlessBtnShow") != 0;
        pShowLuckyChest = ReadInt(xml, "ShowLuckyChest") != 0;
        pAdType1B2 = ReadInt(xml, "AdType1B2");
        pAdType2B2 = ReadInt(xml, "AdType2B2");
        pAdType3B2 = ReadInt(xml, "AdType3B2");
        pAdType1B3 = ReadInt(xml, "AdType1B3");
        pAdType2B3 = ReadInt(xml, "AdType2B3");
        pAdType3B3 = ReadInt(xml, "AdType3B3");
    }

    private static int ReadInt(ConfigXml xml, string name)
    {
        xml.ResetChildPos();
        if (!xml.FindChildNode(name))
        {
            return 0;
        }

        // The text is trimmed so whitespace around the number is accepted. int.Parse here uses the
        // current culture, unlike ItemSystem's invariant helpers, and throws on non-integer text.
        return int.Parse(xml.GetChildData().Trim());
    }
}
