// Missing piece: schema enumeration HiReqTemplateGroupAccessFlag, the value type of HiReqTemplateGroup.AccessFlag (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum HiReqTemplateGroupAccessFlag
    {
    }
}
