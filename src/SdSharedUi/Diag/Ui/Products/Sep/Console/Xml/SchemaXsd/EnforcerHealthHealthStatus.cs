// Missing piece: schema enumeration EnforcerHealthHealthStatus, the value type of EnforcerHealth.HealthStatus (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum EnforcerHealthHealthStatus
    {
    }
}
