namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class OpDeviceBlocker : Schema {

        private OpDeviceBlockerNotification opDeviceBlockerNotificationField;

        private OpBlockedDeviceClassArray opBlockedDeviceClassArrayField;

        private OpExcludedDeviceArray opExcludedDeviceArrayField;

        private bool enableField;

        private bool logItField;
        
        /// <remarks/>
        public OpDeviceBlocker() {
            this.enableField = true;
            this.logItField = true;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpDeviceBlockerNotification OpDeviceBlockerNotification {
            get => this.opDeviceBlockerNotificationField;
            set => this.opDeviceBlockerNotificationField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpBlockedDeviceClassArray OpBlockedDeviceClassArray {
            get => this.opBlockedDeviceClassArrayField;
            set => this.opBlockedDeviceClassArrayField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpExcludedDeviceArray OpExcludedDeviceArray {
            get => this.opExcludedDeviceArrayField;
            set => this.opExcludedDeviceArrayField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Enable {
            get => this.enableField;
            set => this.enableField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool LogIt {
            get => this.logItField;
            set => this.logItField = value;
        }
    }
}
