namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;
    
    [GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class ServerArray : Schema {
        private SemServer[] semServerField;
        
        [XmlElementAttribute("SemServer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SemServer[] SemServer {
            get {
                return this.semServerField;
            }
            set {
                this.semServerField = value;
            }
        }
    }
}
