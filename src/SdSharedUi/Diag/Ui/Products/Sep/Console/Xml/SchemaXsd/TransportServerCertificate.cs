// Missing piece: schema element TransportServerCertificate, held by PrivateInsightServer.TransportServerCertificate; SemServer.TransportServerCertificate.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class TransportServerCertificate : Schema
    {
    }
}
