// Missing piece: schema enumeration HppScanDetailsCommercialKeyloggerAction, the value type of HppScanDetails.CommercialKeyloggerAction (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum HppScanDetailsCommercialKeyloggerAction
    {
    }
}
