// Missing piece: schema element LUChannelFailoverMode, held by LUScheduleAdditionalOptions.LUChannelFailoverMode.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class LUChannelFailoverMode : Schema
    {
    }
}
