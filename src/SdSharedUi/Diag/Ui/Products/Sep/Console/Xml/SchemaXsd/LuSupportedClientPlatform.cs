// Missing piece: schema element LuSupportedClientPlatform, held by LuSupportedClientPlatforms.LuSupportedClientPlatform.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class LuSupportedClientPlatform : Schema
    {
    }
}
