// Missing piece: schema element AdvancedScanOptions, held by AdminDefinedScanDetails.AdvancedScanOptions.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class AdvancedScanOptions : Schema
    {
    }
}
