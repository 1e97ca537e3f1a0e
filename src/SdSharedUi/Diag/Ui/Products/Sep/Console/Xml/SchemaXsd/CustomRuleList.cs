// Missing piece: schema element CustomRuleList, held by MemPolicy.CustomRuleList.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class CustomRuleList : Schema
    {
    }
}
