// Missing piece: schema element PEPExceptionList, held by MemPolicy.PEPExceptionList.
// No member of it is read; it carries only its place in the schema.
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    public class PEPExceptionList : Schema
    {
    }
}
