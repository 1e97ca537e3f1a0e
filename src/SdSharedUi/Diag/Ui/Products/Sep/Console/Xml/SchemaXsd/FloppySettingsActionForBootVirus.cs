// Missing piece: schema enumeration FloppySettingsActionForBootVirus, the value type of FloppySettings.ActionForBootVirus (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum FloppySettingsActionForBootVirus
    {
        CLEAN,
    }
}
