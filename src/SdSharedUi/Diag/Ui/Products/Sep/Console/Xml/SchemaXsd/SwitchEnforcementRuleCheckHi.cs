// Missing piece: schema enumeration SwitchEnforcementRuleCheckHi, the value type of SwitchEnforcementRule.CheckHi (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum SwitchEnforcementRuleCheckHi
    {
    }
}
