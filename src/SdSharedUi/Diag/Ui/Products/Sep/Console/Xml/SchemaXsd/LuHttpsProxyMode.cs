// Missing piece: schema enumeration LuHttpsProxyMode, the value type of LuHttpsProxy.Mode (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum LuHttpsProxyMode
    {
    }
}
