// Missing piece: schema enumeration LuServerRegistrationManagedBy, the value type of LuServerRegistration.ManagedBy (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum LuServerRegistrationManagedBy
    {
        UNMANAGED,
    }
}
