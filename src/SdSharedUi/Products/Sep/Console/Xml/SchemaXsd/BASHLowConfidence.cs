namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BASHLowConfidence : Schema {
        
        private BASHLowConfidenceLowConfidenceAction lowConfidenceActionField;
        
        private bool lockLowConfidenceActionField;
        
        private bool enableAggressiveModeField;
        
        private bool lockAggressiveModeField;

        public BASHLowConfidence() {
            this.lowConfidenceActionField = BASHLowConfidenceLowConfidenceAction.LOG;
            this.lockLowConfidenceActionField = false;
            this.enableAggressiveModeField = false;
            this.lockAggressiveModeField = false;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BASHLowConfidenceLowConfidenceAction.LOG)]
        public BASHLowConfidenceLowConfidenceAction LowConfidenceAction {
            get {
                return this.lowConfidenceActionField;
            }
            set {
                this.lowConfidenceActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockLowConfidenceAction {
            get {
                return this.lockLowConfidenceActionField;
            }
            set {
                this.lockLowConfidenceActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnableAggressiveMode {
            get {
                return this.enableAggressiveModeField;
            }
            set {
                this.enableAggressiveModeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockAggressiveMode {
            get {
                return this.lockAggressiveModeField;
            }
            set {
                this.lockAggressiveModeField = value;
            }
        }
    }
}
