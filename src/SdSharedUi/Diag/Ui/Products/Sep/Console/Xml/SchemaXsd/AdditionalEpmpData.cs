// Missing piece: schema element AdditionalEpmpData, held by EpmpCloudEnrollment.AdditionalEpmpData; EpmpOAuth2Client.AdditionalEpmpData.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class AdditionalEpmpData : Schema
    {
    }
}
