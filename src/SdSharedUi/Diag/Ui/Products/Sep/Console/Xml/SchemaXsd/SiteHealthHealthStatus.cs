// Missing piece: schema enumeration SiteHealthHealthStatus, the value type of SiteHealth.HealthStatus (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum SiteHealthHealthStatus
    {
    }
}
