// Missing piece: schema enumeration MacGeneralScanSettingsScanResultsDisplay, the value type of MacGeneralScanSettings.ScanResultsDisplay (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum MacGeneralScanSettingsScanResultsDisplay
    {
        SHOW_ONLY_WHEN_INFECTED_FILES_FOUND,
    }
}
