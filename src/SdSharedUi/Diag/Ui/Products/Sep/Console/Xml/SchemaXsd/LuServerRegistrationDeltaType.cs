// Missing piece: schema enumeration LuServerRegistrationDeltaType, the value type of LuServerRegistration.DeltaType (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum LuServerRegistrationDeltaType
    {
        NONE,
    }
}
