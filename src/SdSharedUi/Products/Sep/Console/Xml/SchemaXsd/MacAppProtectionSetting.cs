namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MacAppProtectionSetting : Schema {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MacOpDeviceBlocker MacOpDeviceBlocker {
            get => this.macOpDeviceBlockerField;
            set => this.macOpDeviceBlockerField = value;
        }
        private MacOpDeviceBlocker macOpDeviceBlockerField;
    }
}
