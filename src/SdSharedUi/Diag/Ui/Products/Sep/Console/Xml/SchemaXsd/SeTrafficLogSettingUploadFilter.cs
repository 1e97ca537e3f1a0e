// Missing piece: schema enumeration SeTrafficLogSettingUploadFilter, the value type of SeTrafficLogSetting.UploadFilter (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum SeTrafficLogSettingUploadFilter
    {
        ONLY_BLOCKED_TRAFFIC,
    }
}
