// Missing piece: schema enumeration LuDownloadScheduleDayOfWeek, the value type of LuDownloadSchedule.DayOfWeek (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum LuDownloadScheduleDayOfWeek
    {
    }
}
