// Missing piece: schema enumeration ReplicationStateLastReplicationResult, the value type of ReplicationState.LastReplicationResult (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum ReplicationStateLastReplicationResult
    {
    }
}
