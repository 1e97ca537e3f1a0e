// Missing piece: schema element EnforcedFirewallRuleArray, the enforced firewall rules (FirewallRule elements).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class EnforcedFirewallRuleArray : Schema
    {
        [System.Xml.Serialization.XmlElement("FirewallRule", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FirewallRule[] FirewallRule { get; set; }
    }
}
