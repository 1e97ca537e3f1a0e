// Missing piece: schema enumeration LuAppliedContentVersionSelectionType, the value type of LuAppliedContent.VersionSelectionType (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum LuAppliedContentVersionSelectionType
    {
        LATEST,
    }
}
