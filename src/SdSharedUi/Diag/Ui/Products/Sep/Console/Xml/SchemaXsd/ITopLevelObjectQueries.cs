// Missing piece: the interface TopLevelObjectQueries<T> implements, so that the queries over
// policies of different top-level types can be held and read alike.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    public interface ITopLevelObjectQueries
    {
        string Find(XmlDataColumn column);

        object Find(PasField pasField);
    }
}
