using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    [GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum AlHostIntegrityOperator {
        
        EQUAL,
        
        NOT_EQUAL,
    }
}
