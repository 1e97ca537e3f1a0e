// Missing piece: schema element WhitelistLiveUpdateConfig, held by SemServer.WhitelistLiveUpdateConfig.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class WhitelistLiveUpdateConfig : Schema
    {
    }
}
