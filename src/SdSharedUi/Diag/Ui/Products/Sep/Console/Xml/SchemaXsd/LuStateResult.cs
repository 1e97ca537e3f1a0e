// Missing piece: schema enumeration LuStateResult, the value type of LuState.Result (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum LuStateResult
    {
    }
}
