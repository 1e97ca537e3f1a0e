// Missing piece: schema element BaselineAppProtectionBlockArray, held by AppProtectionRuleSystem.BaselineAppProtectionBlockArray.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class BaselineAppProtectionBlockArray : Schema
    {
    }
}
