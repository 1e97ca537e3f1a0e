// Missing piece: schema element DhcpServerContact, held by NormalDhcpServerContactArray.DhcpServerContact; QuarantineDhcpServerContactArray.DhcpServerContact.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class DhcpServerContact : Schema
    {
    }
}
