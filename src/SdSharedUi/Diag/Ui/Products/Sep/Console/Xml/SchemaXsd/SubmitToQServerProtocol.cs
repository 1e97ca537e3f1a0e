// Missing piece: schema enumeration SubmitToQServerProtocol, the value type of SubmitToQServer.Protocol (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum SubmitToQServerProtocol
    {
        IP,
    }
}
