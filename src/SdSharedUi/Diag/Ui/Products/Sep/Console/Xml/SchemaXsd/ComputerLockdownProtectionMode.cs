// Missing piece: schema enumeration ComputerLockdownProtectionMode, the value type of ComputerLockdownProtection.Mode (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum ComputerLockdownProtectionMode
    {
        TEST,
    }
}
