// Missing piece: schema enumeration MacAdminDefinedScanDetailsScanSelection, the value type of MacAdminDefinedScanDetails.ScanSelection (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum MacAdminDefinedScanDetailsScanSelection
    {
        DRIVES,
    }
}
