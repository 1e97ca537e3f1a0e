// Missing piece: schema enumeration RepPrevalenceRuleRepPrevalenceBand, the value type of RepPrevalenceRule.RepPrevalenceBand (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum RepPrevalenceRuleRepPrevalenceBand
    {
        FEWER5,
    }
}
