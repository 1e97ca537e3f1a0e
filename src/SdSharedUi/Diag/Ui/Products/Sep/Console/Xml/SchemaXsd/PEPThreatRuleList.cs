// Missing piece: schema element PEPThreatRuleList, held by MemPolicy.PEPThreatRuleList.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class PEPThreatRuleList : Schema
    {
    }
}
