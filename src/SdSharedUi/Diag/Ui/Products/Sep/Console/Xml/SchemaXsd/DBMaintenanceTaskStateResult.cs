// Missing piece: schema enumeration DBMaintenanceTaskStateResult, the value type of DBMaintenanceTaskState.Result (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum DBMaintenanceTaskStateResult
    {
    }
}
