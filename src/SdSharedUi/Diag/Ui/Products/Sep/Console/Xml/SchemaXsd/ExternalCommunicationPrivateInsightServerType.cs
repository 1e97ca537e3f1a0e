// Missing piece: schema enumeration ExternalCommunicationPrivateInsightServerType, the value type of ExternalCommunication.PrivateInsightServerType (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum ExternalCommunicationPrivateInsightServerType
    {
        ATP,
    }
}
