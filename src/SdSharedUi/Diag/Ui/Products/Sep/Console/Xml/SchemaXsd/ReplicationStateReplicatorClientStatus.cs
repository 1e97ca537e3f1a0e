// Missing piece: schema enumeration ReplicationStateReplicatorClientStatus, the value type of ReplicationState.ReplicatorClientStatus (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum ReplicationStateReplicatorClientStatus
    {
    }
}
