// Missing piece: schema enumeration ElamDriverOptionsAlterElamDriverResult, the value type of ElamDriverOptions.AlterElamDriverResult (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum ElamDriverOptionsAlterElamDriverResult
    {
        KNOWNBAD,
    }
}
