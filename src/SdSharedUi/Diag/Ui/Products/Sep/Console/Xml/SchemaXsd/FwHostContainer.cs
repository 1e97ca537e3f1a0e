// Missing piece: schema element FwHostContainer, held by DestinationHostTrigger.FwHostContainer; LocalHostTrigger.FwHostContainer; RemoteHostTrigger.FwHostContainer; SourceHostTrigger.FwHostContainer.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwHostContainer : Schema
    {
    }
}
