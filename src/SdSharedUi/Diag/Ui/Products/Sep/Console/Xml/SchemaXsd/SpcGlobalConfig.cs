// Missing piece: schema element SpcGlobalConfig, held by SemConfigRoot.SpcGlobalConfig.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class SpcGlobalConfig : Schema
    {
    }
}
