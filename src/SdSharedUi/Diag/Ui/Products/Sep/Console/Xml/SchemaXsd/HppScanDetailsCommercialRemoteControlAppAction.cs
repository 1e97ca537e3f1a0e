// Missing piece: schema enumeration HppScanDetailsCommercialRemoteControlAppAction, the value type of HppScanDetails.CommercialRemoteControlAppAction (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum HppScanDetailsCommercialRemoteControlAppAction
    {
    }
}
