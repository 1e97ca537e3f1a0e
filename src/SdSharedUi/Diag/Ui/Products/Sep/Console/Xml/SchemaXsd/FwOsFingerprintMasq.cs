// Missing piece: schema element FwOsFingerprintMasq, held by SecuritySetting.FwOsFingerprintMasq.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwOsFingerprintMasq : Schema
    {
    }
}
