// Missing piece: schema element FullContentsDistributionConfig, held by SemServer.FullContentsDistributionConfig.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FullContentsDistributionConfig : Schema
    {
    }
}
