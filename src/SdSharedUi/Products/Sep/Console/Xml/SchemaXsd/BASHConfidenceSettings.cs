namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BASHConfidenceSettings : Schema {
        
        private BASHHighConfidence bASHHighConfidenceField;
        
        private BASHLowConfidence bASHLowConfidenceField;
        
        private bool enabledNPTField;
        
        private bool lockedNPTField;
        
        public BASHConfidenceSettings() {
            this.enabledNPTField = true;
            this.lockedNPTField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BASHHighConfidence BASHHighConfidence {
            get {
                return this.bASHHighConfidenceField;
            }
            set {
                this.bASHHighConfidenceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BASHLowConfidence BASHLowConfidence {
            get {
                return this.bASHLowConfidenceField;
            }
            set {
                this.bASHLowConfidenceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnabledNPT {
            get {
                return this.enabledNPTField;
            }
            set {
                this.enabledNPTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockedNPT {
            get {
                return this.lockedNPTField;
            }
            set {
                this.lockedNPTField = value;
            }
        }
    }
}
