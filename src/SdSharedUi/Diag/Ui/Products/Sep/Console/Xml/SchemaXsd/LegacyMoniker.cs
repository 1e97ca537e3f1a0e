// Missing piece: schema element LegacyMoniker, held by LuClientRegistration.LegacyMoniker.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class LegacyMoniker : Schema
    {
    }
}
