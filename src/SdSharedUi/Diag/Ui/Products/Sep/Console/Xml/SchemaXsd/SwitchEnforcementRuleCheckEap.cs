// Missing piece: schema enumeration SwitchEnforcementRuleCheckEap, the value type of SwitchEnforcementRule.CheckEap (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum SwitchEnforcementRuleCheckEap
    {
    }
}
