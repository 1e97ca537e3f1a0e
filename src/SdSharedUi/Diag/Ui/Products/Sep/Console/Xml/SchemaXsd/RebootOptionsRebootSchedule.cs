// Missing piece: schema enumeration RebootOptionsRebootSchedule, the value type of RebootOptions.RebootSchedule (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum RebootOptionsRebootSchedule
    {
        LATER,
    }
}
