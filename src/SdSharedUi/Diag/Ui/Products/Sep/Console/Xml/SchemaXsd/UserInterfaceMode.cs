// Missing piece: schema enumeration UserInterfaceMode, the value type of UserInterface.Mode (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum UserInterfaceMode
    {
        SERVER_CTRL,
    }
}
