// Missing piece: schema enumeration PrivateInsightServerProtocol, the value type of PrivateInsightServer.Protocol (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum PrivateInsightServerProtocol
    {
        HTTP,
    }
}
