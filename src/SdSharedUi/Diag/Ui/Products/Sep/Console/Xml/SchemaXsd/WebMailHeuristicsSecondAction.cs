// Missing piece: schema enumeration WebMailHeuristicsSecondAction, the value type of WebMailHeuristics.SecondAction (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum WebMailHeuristicsSecondAction
    {
        DELETE_THREAT,
    }
}
