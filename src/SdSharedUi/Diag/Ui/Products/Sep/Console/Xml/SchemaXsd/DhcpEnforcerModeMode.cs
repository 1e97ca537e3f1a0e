// Missing piece: schema enumeration DhcpEnforcerModeMode, the value type of DhcpEnforcerMode.Mode (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum DhcpEnforcerModeMode
    {
        ENFORCE,
    }
}
