// Missing piece: schema element LUAvDefinitionCheck, held by LUScheduleAdditionalOptions.LUAvDefinitionCheck.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class LUAvDefinitionCheck : Schema
    {
    }
}
