// Missing piece: schema element DeltaParameters, held by ClientDeltaSupport.DeltaParameters.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class DeltaParameters : Schema
    {
    }
}
