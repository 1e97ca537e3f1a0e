// Missing piece: schema element AbsolutePath, held by FileListingDetails.AbsolutePath; FolderListingDetails.AbsolutePath.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class AbsolutePath : Schema
    {
    }
}
