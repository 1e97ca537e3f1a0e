// Missing piece: schema element InstallationOption, held by ClientInstallationSettings.InstallationOption.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class InstallationOption : Schema
    {
    }
}
