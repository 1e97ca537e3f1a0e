// Missing piece: schema enumeration HiReqTemplateAccessFlag, the value type of HiReqTemplate.AccessFlag (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum HiReqTemplateAccessFlag
    {
        NORMAL,
    }
}
