// Missing piece: schema element DecompressParams, held by DeltaParams.DecompressParams.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class DecompressParams : Schema
    {
    }
}
