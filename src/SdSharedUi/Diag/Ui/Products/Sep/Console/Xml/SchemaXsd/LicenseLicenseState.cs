// Missing piece: schema enumeration LicenseLicenseState, the value type of License.LicenseState (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum LicenseLicenseState
    {
        UNKNOWN,
    }
}
