// Missing piece: schema enumeration HiPredefinedReqUpdateAccessFlag, the value type of HiPredefinedReqUpdate.AccessFlag (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum HiPredefinedReqUpdateAccessFlag
    {
    }
}
