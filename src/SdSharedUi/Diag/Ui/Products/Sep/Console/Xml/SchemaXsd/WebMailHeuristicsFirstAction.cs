// Missing piece: schema enumeration WebMailHeuristicsFirstAction, the value type of WebMailHeuristics.FirstAction (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum WebMailHeuristicsFirstAction
    {
        QUARANTINE_THREAT,
    }
}
