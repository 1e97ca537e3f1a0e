// Missing piece: schema enumeration LuStateStatus, the value type of LuState.Status (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum LuStateStatus
    {
    }
}
