// Missing piece: schema enumeration HeuristicsOptionsBloodhoundLevel, the value type of HeuristicsOptions.BloodhoundLevel (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum HeuristicsOptionsBloodhoundLevel
    {
        DEFAULT,
    }
}
