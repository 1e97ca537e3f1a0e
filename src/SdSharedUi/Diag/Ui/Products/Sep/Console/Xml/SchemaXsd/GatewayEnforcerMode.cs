// Missing piece: schema element GatewayEnforcerMode, held by GatewayEnforcement.GatewayEnforcerMode.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class GatewayEnforcerMode : Schema
    {
    }
}
