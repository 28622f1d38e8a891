/*
 * Loads an XML text asset through Unity's Resources and parses it into a new CGXMLNode root, which
 * the cursor navigation inherited from ConfigXmlBase then walks. FindAndEnterNode combines a child
 * lookup with stepping down into that child.
 */
using UnityEngine;

public class ConfigXml : ConfigXmlBase {
	
	public ConfigXml()
	{

	}

	public ConfigXml(string filePath)
	{
		Open(filePath, true);
	}

	public ConfigXml(string filePath, bool needLoad)
	{
		Open(filePath, needLoad);
	}

	public bool FindAndEnterNode(string nodeName)
	{
		// On either failure the cursor is first moved up one level with OutNode, so the caller
		// gets false with the cursor already backed out.
		if (!FindChildNode(nodeName))
		{
			OutNode();
			Debug.LogError("Can't found node-" + nodeName);
			return false;
		}

		if (!IntoNode())
		{
			OutNode();
			Debug.LogError("Can't Enter node-" + nodeName);
			return false;
		}

		return true;
	}
	public bool Open(string filePath, bool needLoad)
	{
		// Close clears the root and all three cursor slots, so after the new root is set, lookups
		// start from that root.
		Close();
		string txtInfo;
		TextAsset fileInfo = Resources.Load(filePath, typeof(TextAsset)) as TextAsset;
		txtInfo = fileInfo.text;

		XMLParser xmlParser = new XMLParser();
		// A new root is created on each open and handed to the parser to build the tree under.
		mXmlRootNode = new CGXMLNode();
		XMLNode rootNode = xmlParser.Parse(txtInfo, mXmlRootNode);

		return true;
	}
};
