// Missing piece: schema enumeration RebootOptionsRebootMethod, the value type of RebootOptions.RebootMethod (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum RebootOptionsRebootMethod
    {
        CLIENT,
    }
}
