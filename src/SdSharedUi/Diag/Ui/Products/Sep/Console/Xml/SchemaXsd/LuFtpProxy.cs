// Missing piece: schema element LuFtpProxy, held by ExternalCommunication.LuFtpProxy.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class LuFtpProxy : Schema
    {
    }
}
