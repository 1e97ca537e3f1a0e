// Missing piece: schema enumeration WebMailHeuristicsApplyModeFirstAction, the value type of WebMailHeuristics.ApplyModeFirstAction (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum WebMailHeuristicsApplyModeFirstAction
    {
        ADMIN,
    }
}
