// Missing piece: schema element AuthSection, held by GatewayEnforcement.AuthSection.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class AuthSection : Schema
    {
    }
}
