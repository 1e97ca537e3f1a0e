// Missing piece: schema element EnforcedHiRequirementArray, held by HiRequirementSystem.EnforcedHiRequirementArray.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class EnforcedHiRequirementArray : Schema
    {
    }
}
