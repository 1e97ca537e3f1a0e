// Missing piece: schema enumeration GeneralInfoDisableSecurityCenter, the value type of GeneralInfo.DisableSecurityCenter (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum GeneralInfoDisableSecurityCenter
    {
        NEVER,
    }
}
