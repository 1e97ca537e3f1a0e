// Missing piece: schema enumeration DBMaintenanceTaskStateStatus, the value type of DBMaintenanceTaskState.Status (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum DBMaintenanceTaskStateStatus
    {
    }
}
