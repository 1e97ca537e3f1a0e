// Missing piece: schema enumeration VirusLikeActivityOptionsLowLevelFormatOfHardDiskAction, the value type of VirusLikeActivityOptions.LowLevelFormatOfHardDiskAction (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum VirusLikeActivityOptionsLowLevelFormatOfHardDiskAction
    {
        PROMPT,
    }
}
