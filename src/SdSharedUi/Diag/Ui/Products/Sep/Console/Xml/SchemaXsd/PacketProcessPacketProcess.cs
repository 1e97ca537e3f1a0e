// Missing piece: schema enumeration PacketProcessPacketProcess, the value type of PacketProcess.PacketProcess1 (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public enum PacketProcessPacketProcess
    {
    }
}
