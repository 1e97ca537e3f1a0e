// Missing piece: schema element CompressParams, held by DeltaParams.CompressParams.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class CompressParams : Schema
    {
    }
}
