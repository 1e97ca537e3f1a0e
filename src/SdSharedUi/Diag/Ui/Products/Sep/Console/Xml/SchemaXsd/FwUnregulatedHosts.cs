// Missing piece: schema element FwUnregulatedHosts, held by SecuritySetting.FwUnregulatedHosts.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwUnregulatedHosts : Schema
    {
    }
}
