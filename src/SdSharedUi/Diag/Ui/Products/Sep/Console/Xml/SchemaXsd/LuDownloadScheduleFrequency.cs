// Missing piece: schema enumeration LuDownloadScheduleFrequency, the value type of LuDownloadSchedule.Frequency (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum LuDownloadScheduleFrequency
    {
        HOURLY,
    }
}
