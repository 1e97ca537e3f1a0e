// Missing piece: schema element MacFwFirewallPolicy, the Mac part of a firewall policy with its own rule system.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class MacFwFirewallPolicy : Schema
    {
        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FirewallRuleSystem FirewallRuleSystem { get; set; }
    }
}
