// Missing piece: schema enumeration ScanProgressOptionsProgressDisplayOption, the value type of ScanProgressOptions.ProgressDisplayOption (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum ScanProgressOptionsProgressDisplayOption
    {
        DO_NOT_SHOW_PROGRESS,
    }
}
