// Missing piece: schema enumeration VirusLikeActivityOptionsWriteToHardDiskBootRecordsAction, the value type of VirusLikeActivityOptions.WriteToHardDiskBootRecordsAction (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum VirusLikeActivityOptionsWriteToHardDiskBootRecordsAction
    {
        PROMPT,
    }
}
