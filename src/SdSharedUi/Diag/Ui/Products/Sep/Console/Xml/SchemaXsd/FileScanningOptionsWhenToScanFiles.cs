// Missing piece: schema enumeration FileScanningOptionsWhenToScanFiles, the value type of FileScanningOptions.WhenToScanFiles (attribute).
namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum FileScanningOptionsWhenToScanFiles
    {
    }
}
