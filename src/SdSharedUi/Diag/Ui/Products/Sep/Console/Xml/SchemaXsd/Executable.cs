// Missing piece: schema element Executable, held by ExcludedAppArray.Executable.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class Executable : Schema
    {
    }
}
