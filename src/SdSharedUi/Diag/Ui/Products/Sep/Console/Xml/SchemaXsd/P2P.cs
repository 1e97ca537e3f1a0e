// Missing piece: schema element P2P, held by SecuritySetting.P2P.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class P2P : Schema
    {
    }
}
