// Missing piece: schema element OpProcessMatchEntity, held by TargetProcessMatch.OpProcessMatchEntity; TargetProcessNoMatch.OpProcessMatchEntity.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class OpProcessMatchEntity : Schema
    {
    }
}
