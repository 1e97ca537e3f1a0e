// Missing piece: schema enumeration LicenseChainClientProductType, the value type of LicenseChain.ClientProductType (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum LicenseChainClientProductType
    {
    }
}
