// Missing piece: schema enumeration ExtLogTrackEntityLogType, the value type of ExtLogTrackEntity.LogType (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum ExtLogTrackEntityLogType
    {
    }
}
