namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AppProtectionSetting : Schema {

        private OpNotification opNotificationField;

        private OpTrojanProtection opTrojanProtectionField;

        private OpDeviceBlocker opDeviceBlockerField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpNotification OpNotification {
            get => this.opNotificationField;
            set => this.opNotificationField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpTrojanProtection OpTrojanProtection {
            get => this.opTrojanProtectionField;
            set => this.opTrojanProtectionField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpDeviceBlocker OpDeviceBlocker {
            get => this.opDeviceBlockerField;
            set => this.opDeviceBlockerField = value;
        }
    }
}
