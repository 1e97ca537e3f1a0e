// Missing piece: schema enumeration RebootOptionsPromptType, the value type of RebootOptions.PromptType (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum RebootOptionsPromptType
    {
        SNOOZE,
    }
}
