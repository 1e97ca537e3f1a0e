// Missing piece: schema element ReplicationDirectoryServer, held by DirectoryServer.ReplicationDirectoryServer.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class ReplicationDirectoryServer : Schema
    {
    }
}
