// Missing piece: schema element DisplayFilter, held by SemAdministrator.DisplayFilter.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class DisplayFilter : Schema
    {
    }
}
