// Missing piece: schema element GatewayAllowLegacyClient, held by GatewayEnforcement.GatewayAllowLegacyClient.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class GatewayAllowLegacyClient : Schema
    {
    }
}
