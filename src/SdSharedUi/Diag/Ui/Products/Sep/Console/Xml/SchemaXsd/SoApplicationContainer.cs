// Missing piece: schema element SoApplicationContainer, the executables an application trigger matches.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class SoApplicationContainer : Schema
    {
        [System.Xml.Serialization.XmlElement("Executable", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Executable[] Executable { get; set; }
    }
}
