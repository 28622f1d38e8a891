using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Text key to text. Texts are read from a config of the form
/// &lt;Texts&gt;&lt;Text key="..."&gt;text with {0} {1}&lt;/Text&gt;...&lt;/Texts&gt;.
/// </summary>
public class GameTextTable
{
    private Dictionary<string, string> mTexts = new Dictionary<string, string>();

    public void Load(string configPath)
    {
        mTexts.Clear();
        ConfigXml xml = new ConfigXml(configPath);
        if (xml.FindAndEnterNode("Texts"))
        {
            while (xml.FindChildNode("Text"))
            {
                mTexts[xml.GetChildAttrib("key")] = xml.GetChildData();
            }
        }
    }

    /// <summary>
    /// Formats {0}, {1}... with args. A missing key logs an error and returns the key.
    /// </summary>
    public string GetData(string key, params object[] args)
    {
        string text;
        if (!mTexts.TryGetValue(key, out text))
        {
            Debug.LogError("Text key not found: " + key);
            return key;
        }

        if (args == null || args.Length == 0)
        {
            return text;
        }

        return string.Format(text, args);
    }
}
