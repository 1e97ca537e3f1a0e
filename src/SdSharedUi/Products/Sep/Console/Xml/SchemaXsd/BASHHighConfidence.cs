namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BASHHighConfidence : Schema {
        
        private BASHHighConfidenceHighConfidenceAction highConfidenceActionField;
        
        private bool lockHighConfidenceActionField;
        
        public BASHHighConfidence() {
            this.highConfidenceActionField = BASHHighConfidenceHighConfidenceAction.QUARANTINE;
            this.lockHighConfidenceActionField = false;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BASHHighConfidenceHighConfidenceAction.QUARANTINE)]
        public BASHHighConfidenceHighConfidenceAction HighConfidenceAction {
            get {
                return this.highConfidenceActionField;
            }
            set {
                this.highConfidenceActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockHighConfidenceAction {
            get {
                return this.lockHighConfidenceActionField;
            }
            set {
                this.lockHighConfidenceActionField = value;
            }
        }
    }
}
