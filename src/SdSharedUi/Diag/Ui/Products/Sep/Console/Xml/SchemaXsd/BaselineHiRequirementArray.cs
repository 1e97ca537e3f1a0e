// Missing piece: schema element BaselineHiRequirementArray, held by HiRequirementSystem.BaselineHiRequirementArray.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class BaselineHiRequirementArray : Schema
    {
    }
}
