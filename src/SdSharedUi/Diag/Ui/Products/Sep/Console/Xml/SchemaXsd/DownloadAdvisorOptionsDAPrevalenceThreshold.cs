// Missing piece: schema enumeration DownloadAdvisorOptionsDAPrevalenceThreshold, the value type of DownloadAdvisorOptions.DAPrevalenceThreshold (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum DownloadAdvisorOptionsDAPrevalenceThreshold
    {
        FEWER5,
    }
}
