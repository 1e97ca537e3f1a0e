using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum ApScanOptionsWhereToScanFiles {
        
        DO_NOT_SCAN,
        
        SCAN_EVERYWHERE,
        
        SCAN_ONLY_IN,
        
        SCAN_EXCEPT_IN,
    }
}
