// Missing piece: schema element LuSupportLanguage, held by LuConfig.LuSupportLanguage.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class LuSupportLanguage : Schema
    {
    }
}
