namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MacProxySettings : Schema {
        private LuHttpProxy luHttpProxyField;

        private bool useWindowSettingsForMacField;

        public MacProxySettings() {
            this.useWindowSettingsForMacField = false;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuHttpProxy LuHttpProxy {
            get {
                return this.luHttpProxyField;
            }
            set {
                this.luHttpProxyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool UseWindowSettingsForMac {
            get {
                return this.useWindowSettingsForMacField;
            }
            set {
                this.useWindowSettingsForMacField = value;
            }
        }
    }
}
