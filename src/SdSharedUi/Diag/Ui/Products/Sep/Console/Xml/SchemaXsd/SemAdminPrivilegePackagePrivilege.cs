// Missing piece: schema enumeration SemAdminPrivilegePackagePrivilege, the value type of SemAdminPrivilege.PackagePrivilege (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum SemAdminPrivilegePackagePrivilege
    {
        FULL_ACCESS,
    }
}
