// Missing piece: schema enumeration GeneralInfoSecurityCenterAvAlert, the value type of GeneralInfo.SecurityCenterAvAlert (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum GeneralInfoSecurityCenterAvAlert
    {
        NO_ACTION,
    }
}
