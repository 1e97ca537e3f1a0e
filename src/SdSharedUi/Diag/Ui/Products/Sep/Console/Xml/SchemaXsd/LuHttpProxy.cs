// Missing piece: schema element LuHttpProxy, held by ExternalCommunication.LuHttpProxy; MacProxySettings.LuHttpProxy.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class LuHttpProxy : Schema
    {
    }
}
