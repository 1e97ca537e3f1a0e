// Missing piece: schema element FwScreenSaverTrigger, whether a rule applies with the screen saver on or off;
// ScreenSaverOnSpecified tells whether the attribute was present.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class FwScreenSaverTrigger : Schema
    {
        [System.Xml.Serialization.XmlAttribute]
        public bool ScreenSaverOn { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool ScreenSaverOnSpecified { get; set; }
    }
}
