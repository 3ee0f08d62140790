using System.Xml;

/// <summary>
/// Readers for the web server's XML replies.
/// </summary>
public static class XmlNodeExtensions
{
    /// <summary>
    /// The attribute's value, empty when the node has no such attribute.
    /// </summary>
    public static string GetAttrValue(this XmlNode node, string name)
    {
        string value = string.Empty;
        if (node != null && node.Attributes != null)
            BaseXmlHelper.GetValue(node, name, out value);
        return value;
    }

    /// <summary>
    /// The text of the child element of that name, empty when there is none.
    /// </summary>
    public static string GetInnerValue(this XmlNode node, string name)
    {
        if (node == null)
            return string.Empty;

        XmlNode child = node.SelectSingleNode(name);
        return child == null ? string.Empty : child.InnerText;
    }
}
