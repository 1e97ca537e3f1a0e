// Missing piece: the common base of the classes generated from the SEPM console schema (xsd.exe
// output under 009 Products/Sep/Console/Xml/SchemaXsd). The generated classes carry all their own
// elements and attributes; the base only ties them together as schema objects.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public abstract class Schema
    {
    }

    /// <summary>
    /// Base of the schema's top-level objects (policies, states, settings documents), the roots
    /// that TopLevelObjectQueries reads by path.
    /// </summary>
    [System.Serializable]
    public abstract class TopLevelObject : Schema
    {
    }
}
