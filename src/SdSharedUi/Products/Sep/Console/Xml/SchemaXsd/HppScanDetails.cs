namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HppScanDetails : Schema {
        
        private HppEngineSettings[] hppEngineSettingsField;
        
        private HppScanDetailsCommercialKeyloggerAction commercialKeyloggerActionField;
        
        private bool lockCommercialKeyloggerActionField;
        
        private HppScanDetailsCommercialRemoteControlAppAction commercialRemoteControlAppActionField;
        
        private bool lockCommercialRemoteControlAppActionField;
        
        public HppScanDetails() {
            this.lockCommercialKeyloggerActionField = false;
            this.lockCommercialRemoteControlAppActionField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("HppEngineSettings", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HppEngineSettings[] HppEngineSettings {
            get {
                return this.hppEngineSettingsField;
            }
            set {
                this.hppEngineSettingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public HppScanDetailsCommercialKeyloggerAction CommercialKeyloggerAction {
            get {
                return this.commercialKeyloggerActionField;
            }
            set {
                this.commercialKeyloggerActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockCommercialKeyloggerAction {
            get {
                return this.lockCommercialKeyloggerActionField;
            }
            set {
                this.lockCommercialKeyloggerActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public HppScanDetailsCommercialRemoteControlAppAction CommercialRemoteControlAppAction {
            get {
                return this.commercialRemoteControlAppActionField;
            }
            set {
                this.commercialRemoteControlAppActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockCommercialRemoteControlAppAction {
            get {
                return this.lockCommercialRemoteControlAppActionField;
            }
            set {
                this.lockCommercialRemoteControlAppActionField = value;
            }
        }
    }
}
