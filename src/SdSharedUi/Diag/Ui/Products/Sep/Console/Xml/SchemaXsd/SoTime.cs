// Missing piece: schema element SoTime, one time entry, included or excepted, by start and length.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class SoTime : Schema
    {
        [System.Xml.Serialization.XmlAttribute]
        public bool Include { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string StartDate { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string StartDayOfWeek { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string StartTime { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string TimeLast { get; set; }
    }
}
