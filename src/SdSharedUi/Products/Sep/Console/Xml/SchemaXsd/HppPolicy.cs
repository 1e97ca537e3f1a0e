namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HppPolicy : Schema {
        
        private HppScanDetails hppScanDetailsField;
        
        private HppScanFrequency hppScanFrequencyField;
        
        private HppNotifications hppNotificationsField;
        
        private BASHPolicy bASHPolicyField;
        
        private bool enabledField;
        
        private bool lockedField;
        
        public HppPolicy() {
            this.enabledField = true;
            this.lockedField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HppScanDetails HppScanDetails {
            get {
                return this.hppScanDetailsField;
            }
            set {
                this.hppScanDetailsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HppScanFrequency HppScanFrequency {
            get {
                return this.hppScanFrequencyField;
            }
            set {
                this.hppScanFrequencyField = value;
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
        public BASHPolicy BASHPolicy {
            get {
                return this.bASHPolicyField;
            }
            set {
                this.bASHPolicyField = value;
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
