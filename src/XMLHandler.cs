// Turns XML into lists of Hashtables and back.
using System.Collections;
using System.Text;
using System.Xml;

public static class XMLHandler
{
    /// <summary>
    /// These keys share the hashtable with attribute names, so an attribute that uses one of them
    /// clashes with it.
    /// </summary>
    public const string NODE_NAME = "__node_name";
    public const string NODES = "__nodes";
    public const string CONTENT = "__content";

    public static ArrayList ParseXML(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        // Only element nodes are kept, so the XML declaration and comments are dropped, and the
        // list usually holds the root element alone.
        return ParseNodes(doc.ChildNodes);
    }

    static ArrayList ParseNodes(XmlNodeList nodes)
    {
        ArrayList list = new ArrayList();
        foreach (XmlNode node in nodes)
        {
            if (node.NodeType != XmlNodeType.Element)
            {
                continue;
            }
            Hashtable ht = new Hashtable();
            ht[NODE_NAME] = node.Name;
            foreach (XmlAttribute attr in node.Attributes)
            {
                // NODE_NAME is written first, so an attribute named "__node_name" overwrites it.
                ht[attr.Name] = attr.Value;
            }
            // NODES is always set, as an empty list for a leaf.
            ht[NODES] = ParseNodes(node.ChildNodes);
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Text || child.NodeType == XmlNodeType.CDATA)
                {
                    // The last text or CDATA child wins: for <a>x<b/>y</a>, CONTENT is "y".
                    ht[CONTENT] = child.Value;
                }
            }
            list.Add(ht);
        }
        return list;
    }

    public static string ParseArrayList(ArrayList list)
    {
        StringBuilder sb = new StringBuilder();
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        settings.OmitXmlDeclaration = true;
        // The output is indented and has no XML declaration. Attributes come out in Hashtable
        // order, not the parsed order.
        using (XmlWriter writer = XmlWriter.Create(sb, settings))
        {
            WriteNodes(writer, list);
        }
        return sb.ToString();
    }

    static void WriteNodes(XmlWriter writer, ArrayList list)
    {
        // Each item must be a Hashtable with a string under NODE_NAME, or the cast throws.
        foreach (Hashtable ht in list)
        {
            writer.WriteStartElement((string)ht[NODE_NAME]);
            foreach (DictionaryEntry entry in ht)
            {
                string key = (string)entry.Key;
                if (key != NODE_NAME && key != NODES && key != CONTENT && entry.Value != null)
                {
                    writer.WriteAttributeString(key, entry.Value.ToString());
                }
            }
            // Content is written before the child elements, so mixed text and elements don't keep
            // their parsed order.
            if (ht[CONTENT] != null)
            {
                writer.WriteString(ht[CONTENT].ToString());
            }
            ArrayList children = ht[NODES] as ArrayList;
            if (children != null)
            {
                WriteNodes(writer, children);
            }
            writer.WriteEndElement();
        }
    }
}
