// Missing piece: schema enumeration LuRegistrationTargetSize, the value type of LuRegistration.TargetSize (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum LuRegistrationTargetSize
    {
        ANY,
    }
}
