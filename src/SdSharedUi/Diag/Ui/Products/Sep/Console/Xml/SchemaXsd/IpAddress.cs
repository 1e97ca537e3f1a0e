// Missing piece: schema element IpAddress, held by DatabaseState.IpAddress; ExternalNicInfo.IpAddress; InternalNicInfo.IpAddress; NetworkACL.IpAddress; SemServerState.IpAddress.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class IpAddress : Schema
    {
    }
}
