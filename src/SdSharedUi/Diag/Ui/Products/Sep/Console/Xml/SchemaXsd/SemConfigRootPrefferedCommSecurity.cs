// Missing piece: schema enumeration SemConfigRootPrefferedCommSecurity, the value type of SemConfigRoot.PrefferedCommSecurity (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum SemConfigRootPrefferedCommSecurity
    {
        HTTPS_ONLY,
    }
}
