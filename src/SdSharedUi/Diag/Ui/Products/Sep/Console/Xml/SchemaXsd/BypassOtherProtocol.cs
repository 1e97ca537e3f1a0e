// Missing piece: schema element BypassOtherProtocol, held by GatewayEnforcement.BypassOtherProtocol.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class BypassOtherProtocol : Schema
    {
    }
}
