namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HppEngineSettings : Schema {
        
        private string engineNameField;
        
        private bool enableEngineField;
        
        private bool useAlvovioDefaultsField;
        
        private bool lockUseAlvovioDefaultsField;
        
        private int customSensitivityField;
        
        private bool lockCustomSensitivityField;
        
        private HppEngineSettingsDetectedThreatAction detectedThreatActionField;
        
        private bool lockEnableEngineField;
        
        private bool lockDetectedThreatActionField;
        
        public HppEngineSettings() {
            this.enableEngineField = false;
            this.useAlvovioDefaultsField = true;
            this.lockUseAlvovioDefaultsField = false;
            this.customSensitivityField = 10;
            this.lockCustomSensitivityField = false;
            this.lockEnableEngineField = false;
            this.lockDetectedThreatActionField = false;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EngineName {
            get {
                return this.engineNameField;
            }
            set {
                this.engineNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnableEngine {
            get {
                return this.enableEngineField;
            }
            set {
                this.enableEngineField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool UseAlvovioDefaults {
            get {
                return this.useAlvovioDefaultsField;
            }
            set {
                this.useAlvovioDefaultsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockUseAlvovioDefaults {
            get {
                return this.lockUseAlvovioDefaultsField;
            }
            set {
                this.lockUseAlvovioDefaultsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(10)]
        public int CustomSensitivity {
            get {
                return this.customSensitivityField;
            }
            set {
                this.customSensitivityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockCustomSensitivity {
            get {
                return this.lockCustomSensitivityField;
            }
            set {
                this.lockCustomSensitivityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public HppEngineSettingsDetectedThreatAction DetectedThreatAction {
            get {
                return this.detectedThreatActionField;
            }
            set {
                this.detectedThreatActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableEngine {
            get {
                return this.lockEnableEngineField;
            }
            set {
                this.lockEnableEngineField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockDetectedThreatAction {
            get {
                return this.lockDetectedThreatActionField;
            }
            set {
                this.lockDetectedThreatActionField = value;
            }
        }
    }
}
