using System.IO;
using System.Xml;

/// <summary>
/// Parses XML text into the XMLNode table that XMLNode.GetValue/GetNode/GetNodeList read, and
/// builds the CGXMLNode tree that ConfigXmlBase's cursor walks. In a table "_text" holds the
/// element's text, "@name" each attribute, and each child tag name an XMLNodeList of the child
/// tables in document order. The returned table is the document: its child tag is the top element.
/// The root CGXMLNode passed in wraps that document table and stands before the top element, which
/// is its only child.
/// </summary>
public class XMLParser
{
    public XMLParser()
    {

    }

    public XMLNode Parse(string content, CGXMLNode rootNode)
    {
        XMLNode docNode = new XMLNode();
        docNode["_text"] = string.Empty;

        rootNode.SetNode(docNode);
        rootNode.SetName(string.Empty);
        rootNode.SetIndex(0);
        rootNode.SetParentNode(null);
        rootNode.SetNextNode(null);

        XmlReaderSettings settings = new XmlReaderSettings();
        settings.IgnoreComments = true;
        settings.IgnoreProcessingInstructions = true;
        settings.IgnoreWhitespace = true;
        settings.DtdProcessing = DtdProcessing.Ignore;

        CGXMLNode curNode = rootNode;
        using (XmlReader reader = XmlReader.Create(new StringReader(content), settings))
        {
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                    {
                        CGXMLNode childNode = AddElement(curNode, reader.Name);
                        XMLNode childTable = childNode.GetNode();
                        if (reader.MoveToFirstAttribute())
                        {
                            do
                            {
                                childTable["@" + reader.Name] = reader.Value;
                            }
                            while (reader.MoveToNextAttribute());
                            reader.MoveToElement();
                        }

                        if (!reader.IsEmptyElement)
                        {
                            curNode = childNode;
                        }
                        break;
                    }
                    case XmlNodeType.EndElement:
                        curNode = curNode.GetParentNode();
                        break;
                    case XmlNodeType.Text:
                    case XmlNodeType.CDATA:
                    case XmlNodeType.SignificantWhitespace:
                    {
                        XMLNode curTable = curNode.GetNode();
                        curTable["_text"] = (string)curTable["_text"] + reader.Value;
                        break;
                    }
                }
            }
        }

        return docNode;
    }

    /// <summary>
    /// Adds a child element under parent in both trees: its table goes into the parent table's list
    /// for its tag, and its CGXMLNode is linked after the parent's last child.
    /// </summary>
    private CGXMLNode AddElement(CGXMLNode parent, string name)
    {
        XMLNode table = new XMLNode();
        table["_text"] = string.Empty;

        XMLNode parentTable = parent.GetNode();
        XMLNodeList list = parentTable[name] as XMLNodeList;
        if (list == null)
        {
            list = new XMLNodeList();
            parentTable[name] = list;
        }
        list.Push(table);

        CGXMLNode node = new CGXMLNode();
        node.SetNode(table);
        node.SetName(name);
        node.SetParentNode(parent);
        node.SetIndex(parent.GetChildCount());

        CGXMLNode lastChild = parent.GetLastChildNode();
        if (lastChild != null)
        {
            lastChild.SetNextNode(node);
        }
        parent.AddChildNode(node);

        return node;
    }
}
