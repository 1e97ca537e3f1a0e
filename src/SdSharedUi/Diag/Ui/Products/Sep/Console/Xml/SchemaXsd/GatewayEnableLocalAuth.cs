// Missing piece: schema element GatewayEnableLocalAuth, held by GatewayEnforcement.GatewayEnableLocalAuth.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class GatewayEnableLocalAuth : Schema
    {
    }
}
