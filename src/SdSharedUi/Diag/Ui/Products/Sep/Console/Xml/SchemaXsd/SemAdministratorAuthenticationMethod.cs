// Missing piece: schema enumeration SemAdministratorAuthenticationMethod, the value type of SemAdministrator.AuthenticationMethod (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum SemAdministratorAuthenticationMethod
    {
    }
}
