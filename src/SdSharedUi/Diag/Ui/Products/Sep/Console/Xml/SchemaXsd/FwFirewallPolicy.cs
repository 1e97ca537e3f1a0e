// Missing piece: the firewall policy document (top-level object) that FirewallPoliciesTable reads: its name and the
// Windows and Mac rule systems.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    [System.Xml.Serialization.XmlRoot(Namespace = "", IsNullable = false)]
    public class FwFirewallPolicy : TopLevelObject
    {
        [System.Xml.Serialization.XmlAttribute]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MacFwFirewallPolicy MacFwFirewallPolicy { get; set; }

        [System.Xml.Serialization.XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FirewallRuleSystem FirewallRuleSystem { get; set; }
    }
}
