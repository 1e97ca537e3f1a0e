// Missing piece: the place of one policy setting in a schema object, the backslash path of the
// object holding it (XmlPath) and the name of its property (Attribute), as
// TopLevelObjectQueries.Find(PasField) reads it.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    public class PasField
    {
        public PasField(XmlDataColumn column)
        {
            XmlPath = column.XmlPath;
            Attribute = column.Attribute;
        }

        public string XmlPath { get; }

        public string Attribute { get; }
    }
}
