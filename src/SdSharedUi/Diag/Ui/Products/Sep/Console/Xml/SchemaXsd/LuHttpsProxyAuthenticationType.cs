// Missing piece: schema enumeration LuHttpsProxyAuthenticationType, the value type of LuHttpsProxy.AuthenticationType (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum LuHttpsProxyAuthenticationType
    {
        BASIC,
    }
}
