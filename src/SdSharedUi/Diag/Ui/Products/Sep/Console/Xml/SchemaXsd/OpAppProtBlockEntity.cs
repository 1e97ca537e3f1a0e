// Missing piece: schema element OpAppProtBlockEntity, held by EnforcedAppProtectionBlockArray.OpAppProtBlockEntity.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class OpAppProtBlockEntity : Schema
    {
    }
}
