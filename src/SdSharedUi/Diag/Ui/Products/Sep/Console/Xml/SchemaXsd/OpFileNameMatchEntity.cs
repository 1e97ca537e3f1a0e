// Missing piece: schema element OpFileNameMatchEntity, held by AdditionalAllowedFile.OpFileNameMatchEntity; OpFileMatchEntity.OpFileNameMatchEntity; OpModuleMatchEntity.OpFileNameMatchEntity.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class OpFileNameMatchEntity : Schema
    {
    }
}
