// Missing piece: schema element FirewallRuleSystem, the enforced and baseline rule arrays of a firewall policy.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FirewallRuleSystem : Schema
    {
        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EnforcedFirewallRuleArray EnforcedFirewallRuleArray { get; set; }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BaselineFirewallRuleArray BaselineFirewallRuleArray { get; set; }
    }
}
