// Missing piece: schema element MasterSwitchButton, held by GeneralGui.MasterSwitchButton.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class MasterSwitchButton : Schema
    {
    }
}
