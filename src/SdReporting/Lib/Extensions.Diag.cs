/*
 * XML helpers. They read an attribute from an XmlNode with a fallback value, read a node's text,
 * and pull one attribute from the first node matched by an XPath expression in an XML string.
 */
using System.Xml;
using Diag.Lib;

namespace Diag.Lib
{
  using System.Xml;
  using System.Xml.XPath;
  using System.IO;

  public static class XmlExtensions
  {

    /// <summary>
    /// on error, return the default value.
    /// </summary>
    /// <param name="node"></param>
    /// <param name="name"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static string GetAttributeValue(this XmlNode node, string name, string defaultValue)
    {
      try
      {
        var att = node?.Attributes?[name];
        // A null node, a missing attribute or a null value all return defaultValue, as does any
        // exception.
        return att != null ? att.Value ?? defaultValue : defaultValue;
      }
      catch
      {
        return defaultValue;
      }
    }

    public static string GetValue(this XmlNode node)
    {
      // For an element, InnerText joins the text of all its descendants. Other node kinds, such as
      // attributes or text nodes, return their own Value.
      if (node.NodeType == XmlNodeType.Element)
        return node.InnerText;

      return node.Value;
    }

    public static string GetAttribute(string xml, string elementPath, string attributeName)
    {
      XPathDocument doc;

      using (StringReader sr = new StringReader(xml))
        doc = new XPathDocument(sr);

      XPathNavigator xpathnav = doc.CreateNavigator();
      XPathNodeIterator xpathit = xpathnav.Select(elementPath);

      xpathit.MoveNext();
      // Only the first node the XPath matches is read. XPathNavigator.GetAttribute returns an
      // empty string when that node lacks the attribute.
      return xpathit.Current?.GetAttribute(attributeName, string.Empty);
    }
  }
}
