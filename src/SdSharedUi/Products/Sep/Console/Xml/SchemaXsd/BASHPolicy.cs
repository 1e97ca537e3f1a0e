namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BASHPolicy : Schema {
        
        private BASHConfidenceSettings bASHConfidenceSettingsField;
        
        private HppNotifications hppNotificationsField;
        
        private BASHSystemChanges bASHSystemChangesField;
        
        private BASHBPESettings bASHBPESettingsField;
        
        private BASHNetworkSettings bASHNetworkSettingsField;
        
        private bool enabledField;
        
        private bool lockedField;
        
        public BASHPolicy() {
            this.enabledField = true;
            this.lockedField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BASHConfidenceSettings BASHConfidenceSettings {
            get {
                return this.bASHConfidenceSettingsField;
            }
            set {
                this.bASHConfidenceSettingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HppNotifications HppNotifications {
            get {
                return this.hppNotificationsField;
            }
            set {
                this.hppNotificationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BASHSystemChanges BASHSystemChanges {
            get {
                return this.bASHSystemChangesField;
            }
            set {
                this.bASHSystemChangesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BASHBPESettings BASHBPESettings {
            get {
                return this.bASHBPESettingsField;
            }
            set {
                this.bASHBPESettingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BASHNetworkSettings BASHNetworkSettings {
            get {
                return this.bASHNetworkSettingsField;
            }
            set {
                this.bASHNetworkSettingsField = value;
            }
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
    }
}
