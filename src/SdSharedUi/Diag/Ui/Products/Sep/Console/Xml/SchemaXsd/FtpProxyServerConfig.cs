// Missing piece: schema element FtpProxyServerConfig, held by SemServer.FtpProxyServerConfig.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FtpProxyServerConfig : Schema
    {
    }
}
