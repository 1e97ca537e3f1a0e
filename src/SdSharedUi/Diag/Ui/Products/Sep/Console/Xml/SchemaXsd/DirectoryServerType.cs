// Missing piece: schema enumeration DirectoryServerType, the value type of DirectoryServer.Type (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum DirectoryServerType
    {
    }
}
