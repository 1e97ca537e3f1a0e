namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.ComponentModel;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BypassDhcpRequest : Schema {
        private bool enableField;
        public BypassDhcpRequest() {
            this.enableField = true;
        }

        [DefaultValueAttribute(true)]
        [XmlAttribute()]
        public bool Enable {
            get {
                return this.enableField;
            }
            set {
                this.enableField = value;
            }
        }
    }

}
