/// <summary>
/// Wraps a parsed XMLNode table as one node of a tree, with a name, an index, a parent link, a
/// next-sibling link and an ordered child list. Callers set the tree links from outside through the
/// setters, and ConfigXmlBase reads them to walk siblings and children. Text is looked up in the
/// wrapped table under the "_text" key and attributes under "@"-prefixed keys. Both come back as an
/// empty string when there is no wrapped node or no value.
/// </summary>
public class CGXMLNode
{
    protected XMLNode mNode;
    protected string mName;
    protected int mIndex;
    protected CGXMLNode mParentNode;
    protected CGXMLNode mNextNode;

    protected System.Collections.Generic.List<CGXMLNode> mChildren = new System.Collections.Generic.List<CGXMLNode>();

    public CGXMLNode()
    {

    }

    public string GetValue()
    {
		if (mNode == null)
		{
			return string.Empty;
		}

		// The key goes through XMLNode.GetValue, which reads it as a one-segment path, so only a
		// string stored under "_text" counts as text.
		string value = mNode.GetValue("_text");
		if (string.IsNullOrEmpty(value))
		{
			return string.Empty;
		}

		return value;
    }

    public string GetAttribute(string attr)
    {
		if (mNode == null)
		{
			return string.Empty;
		}

		// An attribute name that contains '>' would be split into a multi-segment path by
		// XMLNode.GetObject.
		string value = mNode.GetValue("@" + attr);
		if (string.IsNullOrEmpty(value))
		{
			return string.Empty;
		}

		return value;
    }

    public void SetNode(XMLNode node)
    {
		mNode = node;
    }

    public XMLNode GetNode()
    {
		return mNode;
    }

    public void SetNextNode(CGXMLNode nextNode)
    {
		mNextNode = nextNode;
    }

    public CGXMLNode GetNextNode()
    {
		return mNextNode;
    }

    public void SetIndex(int index)
    {
		mIndex = index;
    }

    public int GetIndex()
    {
		return mIndex;
    }

    public void SetName(string name)
    {
		mName = name;
    }

    public string GetName()
    {
		return mName;
    }

    public void SetParentNode(CGXMLNode parent)
    {
		mParentNode = parent;
    }

    public CGXMLNode GetParentNode()
    {
		return mParentNode;
    }

    public void AddChildNode(CGXMLNode child)
    {
		mChildren.Add(child);
    }

    public System.Collections.Generic.List<CGXMLNode> GetChildList()
    {
		return mChildren;
    }

    public int GetChildCount()
    {
		return mChildren.Count;
    }

    /// <summary>
    /// Checks only direct children, by exact name equality, and does not move any ConfigXmlBase
    /// cursor.
    /// </summary>
    public bool FindChildNode(string childName)
    {
		for (int i = 0; i < mChildren.Count; ++i)
		{
			if (childName == mChildren[i].mName)
			{
				return true;
			}
		}

		return false;
    }

    /// <summary>
    /// Returns null when the node has no children.
    /// </summary>
    public CGXMLNode GetLastChildNode()
    {
		if (mChildren.Count > 0)
		{
			return mChildren[mChildren.Count - 1];
		}

		return null;
    }

}
