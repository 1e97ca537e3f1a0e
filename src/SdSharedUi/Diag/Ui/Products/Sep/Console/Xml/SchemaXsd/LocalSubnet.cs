// Missing piece: schema element LocalSubnet, present when a host trigger matches the local subnet.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class LocalSubnet : Schema
    {
    }
}
