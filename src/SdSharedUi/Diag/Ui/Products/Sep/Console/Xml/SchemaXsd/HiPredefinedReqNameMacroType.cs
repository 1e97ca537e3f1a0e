// Missing piece: schema enumeration HiPredefinedReqNameMacroType, the value type of HiPredefinedReqName.MacroType (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum HiPredefinedReqNameMacroType
    {
    }
}
