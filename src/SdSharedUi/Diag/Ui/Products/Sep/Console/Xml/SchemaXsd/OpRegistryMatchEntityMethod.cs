// Missing piece: schema enumeration OpRegistryMatchEntityMethod, the value type of OpRegistryMatchEntity.Method (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum OpRegistryMatchEntityMethod
    {
        NORMAL,
    }
}
