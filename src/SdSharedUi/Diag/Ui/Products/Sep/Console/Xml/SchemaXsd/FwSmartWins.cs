// Missing piece: schema element FwSmartWins, held by SecuritySetting.FwSmartWins.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwSmartWins : Schema
    {
    }
}
