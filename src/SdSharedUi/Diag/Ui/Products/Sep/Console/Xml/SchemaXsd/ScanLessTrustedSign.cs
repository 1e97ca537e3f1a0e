// Missing piece: schema enumeration ScanLessTrustedSign, the value type of ScanLess.TrustedSign (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum ScanLessTrustedSign
    {
        ALVOVIO_TRUSTED_ONLY,
    }
}
