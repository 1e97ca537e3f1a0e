// Missing piece: schema enumeration LuDownloadedContentType, the value type of LuDownloadedContent.Type (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum LuDownloadedContentType
    {
        NORMAL,
    }
}
