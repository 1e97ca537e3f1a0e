namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AvSubmission : Schema {
        
        private SubmitToSRServer submitToSRServerField;
        
        private SubmitToQServer submitToQServerField;
        
        private SubmitProcess submitProcessField;
        
        private SubmitRates submitRatesField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SubmitToSRServer SubmitToSRServer {
            get {
                return this.submitToSRServerField;
            }
            set {
                this.submitToSRServerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SubmitToQServer SubmitToQServer {
            get {
                return this.submitToQServerField;
            }
            set {
                this.submitToQServerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SubmitProcess SubmitProcess {
            get {
                return this.submitProcessField;
            }
            set {
                this.submitProcessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SubmitRates SubmitRates {
            get {
                return this.submitRatesField;
            }
            set {
                this.submitRatesField = value;
            }
        }
    }
}
