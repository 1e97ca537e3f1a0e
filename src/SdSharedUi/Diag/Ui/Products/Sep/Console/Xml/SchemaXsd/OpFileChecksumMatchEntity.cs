// Missing piece: schema element OpFileChecksumMatchEntity, held by OpModuleMatchEntity.OpFileChecksumMatchEntity.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class OpFileChecksumMatchEntity : Schema
    {
    }
}
