// Missing piece: schema element SoApplicationContainer, held by FwApplicationTrigger.SoApplicationContainer.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class SoApplicationContainer : Schema
    {
    }
}
