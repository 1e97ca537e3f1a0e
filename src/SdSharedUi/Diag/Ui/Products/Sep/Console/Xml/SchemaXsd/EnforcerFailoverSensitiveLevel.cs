// Missing piece: schema enumeration EnforcerFailoverSensitiveLevel, the value type of EnforcerFailover.SensitiveLevel (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum EnforcerFailoverSensitiveLevel
    {
        HIGH,
    }
}
