// Missing piece: schema element DeltaOptions, held by ClientDeltaSupport.DeltaOptions.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class DeltaOptions : Schema
    {
    }
}
