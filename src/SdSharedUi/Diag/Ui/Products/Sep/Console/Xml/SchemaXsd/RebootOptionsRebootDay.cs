// Missing piece: schema enumeration RebootOptionsRebootDay, the value type of RebootOptions.RebootDay (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum RebootOptionsRebootDay
    {
        TODAY,
    }
}
