// Missing piece: schema enumeration SwitchEnforcementRuleCheckProfile, the value type of SwitchEnforcementRule.CheckProfile (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum SwitchEnforcementRuleCheckProfile
    {
    }
}
