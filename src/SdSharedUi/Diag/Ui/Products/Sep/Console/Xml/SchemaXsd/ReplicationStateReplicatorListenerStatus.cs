// Missing piece: schema enumeration ReplicationStateReplicatorListenerStatus, the value type of ReplicationState.ReplicatorListenerStatus (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum ReplicationStateReplicatorListenerStatus
    {
    }
}
