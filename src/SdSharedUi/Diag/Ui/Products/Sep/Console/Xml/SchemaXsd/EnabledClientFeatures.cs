// Missing piece: schema element EnabledClientFeatures, held by ClientInstallationFeatures.EnabledClientFeatures.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class EnabledClientFeatures : Schema
    {
    }
}
