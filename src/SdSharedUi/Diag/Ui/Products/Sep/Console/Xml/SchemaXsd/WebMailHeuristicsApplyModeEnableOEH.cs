// Missing piece: schema enumeration WebMailHeuristicsApplyModeEnableOEH, the value type of WebMailHeuristics.ApplyModeEnableOEH (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum WebMailHeuristicsApplyModeEnableOEH
    {
        ADMIN,
    }
}
