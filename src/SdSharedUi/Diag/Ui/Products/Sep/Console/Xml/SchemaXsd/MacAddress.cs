// Missing piece: schema element MacAddress, held by DhcpTrustedHostArray.MacAddress.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class MacAddress : Schema
    {
    }
}
