// Missing piece: a table column whose value is read from a schema object by path
// (TopLevelObjectQueries.Find): the value stands at XmlPath (backslash path from the top-level
// object's type name) in the property named Attribute; Default is the text used when there is none.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    public class XmlDataColumn
    {
        public string XmlPath { get; set; }

        public string Attribute { get; set; }

        public string Default { get; set; }
    }
}
