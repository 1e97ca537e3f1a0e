namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MacOpBlockedDeviceList : Schema {

        private ExtendedOpDevice[] extendedOpDeviceField;

        private bool enableField;
        
        /// <remarks/>
        public MacOpBlockedDeviceList() {
            this.enableField = true;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ExtendedOpDevice", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ExtendedOpDevice[] ExtendedOpDevice {
            get => this.extendedOpDeviceField;
            set => this.extendedOpDeviceField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Enable {
            get => this.enableField;
            set => this.enableField = value;
        }
    }
}
