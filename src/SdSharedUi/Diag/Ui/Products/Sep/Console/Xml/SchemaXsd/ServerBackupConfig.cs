// Missing piece: schema element ServerBackupConfig, held by SemServer.ServerBackupConfig.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class ServerBackupConfig : Schema
    {
    }
}
