// Missing piece: schema enumeration DownloadAdvisorOptionsDAGrayFirstAction, the value type of DownloadAdvisorOptions.DAGrayFirstAction (attribute).
// Only the values the generated classes name are listed.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum DownloadAdvisorOptionsDAGrayFirstAction
    {
        PROMPT,
    }
}
