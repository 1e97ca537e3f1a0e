// Missing piece: schema element ObjReference, a reference from one schema object to another by
// name (the firewall policy table lists the referenced network adapters by Name).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class ObjReference : Schema
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name { get; set; }
    }

    /// <summary>
    /// Schema element GroupId: the id of a client group, repeated as GroupId elements.
    /// </summary>
    [System.Serializable]
    public class GroupId : Schema
    {
    }
}
