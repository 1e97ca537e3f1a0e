namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BASHSystemChanges : Schema {
        
        private bool enabledField;
        
        private BASHSystemChangesDNSChangeDetectAction dNSChangeDetectActionField;
        
        private bool lockDNSChangeDetectActionField;
        
        private BASHSystemChangesHostFileChangeDetectAction hostFileChangeDetectActionField;
        
        private bool lockHostFileChangeDetectActionField;
        
        public BASHSystemChanges() {
            this.enabledField = true;
            this.dNSChangeDetectActionField = BASHSystemChangesDNSChangeDetectAction.IGNORE;
            this.lockDNSChangeDetectActionField = false;
            this.hostFileChangeDetectActionField = BASHSystemChangesHostFileChangeDetectAction.IGNORE;
            this.lockHostFileChangeDetectActionField = false;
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
        [System.ComponentModel.DefaultValueAttribute(BASHSystemChangesDNSChangeDetectAction.IGNORE)]
        public BASHSystemChangesDNSChangeDetectAction DNSChangeDetectAction {
            get {
                return this.dNSChangeDetectActionField;
            }
            set {
                this.dNSChangeDetectActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockDNSChangeDetectAction {
            get {
                return this.lockDNSChangeDetectActionField;
            }
            set {
                this.lockDNSChangeDetectActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(BASHSystemChangesHostFileChangeDetectAction.IGNORE)]
        public BASHSystemChangesHostFileChangeDetectAction HostFileChangeDetectAction {
            get {
                return this.hostFileChangeDetectActionField;
            }
            set {
                this.hostFileChangeDetectActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockHostFileChangeDetectAction {
            get {
                return this.lockHostFileChangeDetectActionField;
            }
            set {
                this.lockHostFileChangeDetectActionField = value;
            }
        }
    }
}
