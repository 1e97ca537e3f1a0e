// Missing piece: schema enumeration LuRegistrationTargetProduct, the value type of LuRegistration.TargetProduct (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum LuRegistrationTargetProduct
    {
        ALL,
    }
}
