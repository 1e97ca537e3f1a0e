// Missing piece: schema enumeration ExtendedOpDevicePermission, the value type of ExtendedOpDevice.Permission (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum ExtendedOpDevicePermission
    {
        ALL,
    }
}
