// Missing piece: schema enumeration SwitchEnforcementRuleAction, the value type of SwitchEnforcementRule.Action (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum SwitchEnforcementRuleAction
    {
    }
}
