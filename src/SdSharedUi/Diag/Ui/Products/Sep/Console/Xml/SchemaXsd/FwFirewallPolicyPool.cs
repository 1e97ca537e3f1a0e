// Missing piece: schema element FwFirewallPolicyPool, held by ObjectPool.FwFirewallPolicyPool.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwFirewallPolicyPool : Schema
    {
    }
}
