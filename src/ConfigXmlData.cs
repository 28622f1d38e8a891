/*
 * XMLNode is a hashtable whose keys map to text, attribute values, nested XMLNode tables or
 * XMLNodeList arrays. GetObject resolves a '>'-separated path through it, and any segment that
 * follows a list is read as an integer index into that list. XMLNodeList and CGXMLNodeList are
 * ArrayLists with stack-style Push and Pop at the end.
 */
using System.Collections;

public class XMLNode : Hashtable
{
    /// <summary>
    /// 获取XML的节点列表
    /// </summary>
    /// <param name="path">节点路径,从第一级到目标路径,各级之间用“>”隔开</param>
    public XMLNodeList GetNodeList(string path)
    {
        // The `as` casts give null when the path resolves to a value of another type.
        return GetObject(path) as XMLNodeList;
    }

    public XMLNode GetNode(string path)
    {
        return GetObject(path) as XMLNode;
    }

    public string GetValue(string path)
    {
        return GetObject(path) as string;
    }

    private object GetObject(string path)
    {
        // Example: for "a>0>b", "a" yields a list, "0" picks its first node, and "b" is looked up
        // in that node.
        string[] p = path.Split(new char[] { '>' });

        XMLNode xmlNode = this;
        XMLNodeList xmlNodeList = null;
        bool isarray = false;
        object obj;
        for (int i = 0; i < p.Length; i++)
        {
            if (isarray)
            {
                // A segment that is not a number makes int.Parse throw, and an index past the end
                // throws from the list indexer.
                xmlNode = (XMLNode)xmlNodeList[int.Parse(p[i])];
                obj = xmlNode;
                isarray = false;
            }
            else
            {
                obj = xmlNode[p[i]];
                if (obj is ArrayList)
                {
                    xmlNodeList = (XMLNodeList)obj;
                    isarray = true;
                }
                else
                {
                    // A value that is not a list ends the walk and is returned as it is; only list
                    // entries let the walk go deeper.
                    return obj;
                }
            }
        }
        // A path that ends on a list segment returns the whole list, and one that ends on an index
        // returns the indexed node.
        if (isarray)
        {
            return xmlNodeList;
        }
        return xmlNode;
    }
}

public class XMLNodeList : ArrayList
{
    public XMLNode Pop()
    {
        XMLNode xmlNode = null;
        // Returns null on an empty list.
        if (Count >= 1)
        {
            xmlNode = (XMLNode)this[Count - 1];
            Remove(xmlNode);
        }
        return xmlNode;
    }

    public int Push(XMLNode item)
    {
        Add(item);
        // Returns the new count.
        return Count;
    }
}

public class CGXMLNodeList : ArrayList
{
    public CGXMLNode Pop()
    {
        CGXMLNode xmlNode = null;
        if (Count >= 1)
        {
            xmlNode = (CGXMLNode)this[Count - 1];
            Remove(xmlNode);
        }
        return xmlNode;
    }

    public int Push(CGXMLNode item)
    {
        Add(item);
        return Count;
    }
}
