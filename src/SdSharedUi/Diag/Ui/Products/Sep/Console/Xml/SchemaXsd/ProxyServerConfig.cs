// Missing piece: schema element ProxyServerConfig, held by SemServer.ProxyServerConfig.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class ProxyServerConfig : Schema
    {
    }
}
