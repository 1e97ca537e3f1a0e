// Missing piece: schema enumeration ScanLessApplyModeEnabledScanless, the value type of ScanLess.ApplyModeEnabledScanless (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum ScanLessApplyModeEnabledScanless
    {
        ADMIN,
    }
}
