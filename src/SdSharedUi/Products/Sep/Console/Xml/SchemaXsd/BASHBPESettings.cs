namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BASHBPESettings : Schema {
        
        private bool enabledField;
        
        private bool lockedField;
        
        private BASHBPESettingsHighConfidenceAction highConfidenceActionField;
        
        private bool lockHighConfidenceActionField;

        private BASHBPESettingsLowConfidenceAction lowConfidenceActionField;

        private bool lockLowConfidenceActionField;

        public BASHBPESettings() {
            this.enabledField = true;
            this.lockedField = false;
            this.highConfidenceActionField = BASHBPESettingsHighConfidenceAction.BLOCK;
            this.lockHighConfidenceActionField = false;
            this.lowConfidenceActionField = BASHBPESettingsLowConfidenceAction.IGNORE;
            this.lockLowConfidenceActionField = false;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Locked {
            get {
                return this.lockedField;
            }
            set {
                this.lockedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BASHBPESettingsHighConfidenceAction.BLOCK)]
        public BASHBPESettingsHighConfidenceAction HighConfidenceAction {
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BASHBPESettingsLowConfidenceAction.IGNORE)]
        public BASHBPESettingsLowConfidenceAction LowConfidenceAction {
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
    }
}
