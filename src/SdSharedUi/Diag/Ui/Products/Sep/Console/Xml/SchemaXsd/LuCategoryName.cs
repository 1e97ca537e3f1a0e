// Missing piece: schema element LuCategoryName, held by LuConfig.LuCategoryName.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class LuCategoryName : Schema
    {
    }
}
