// Missing piece: schema element ReIndexTaskSettings, held by SiteDBMaintenance.ReIndexTaskSettings.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class ReIndexTaskSettings : Schema
    {
    }
}
