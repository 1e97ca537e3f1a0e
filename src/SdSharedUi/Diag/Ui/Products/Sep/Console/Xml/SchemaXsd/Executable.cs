// Missing piece: schema element Executable, one application by file name, version, size, description,
// checksums and date; FirewallPoliciesTable prints these as text.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class Executable : Schema
    {
        [System.Xml.Serialization.XmlAttribute]
        public string FileName { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string Version { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string FileSize { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string FileDescription { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string FileMd5Checksum { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string FileLastModifiedDate { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string FileSHA256Checksum { get; set; }
    }
}
