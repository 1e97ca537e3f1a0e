namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    [GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    
    public class NetworkSetting : Schema {
        private int clientHttpPortField;

        private int clientHttpsPortField;

        private int adminPortField;

        public NetworkSetting() {
            this.clientHttpPortField = 80;
            this.clientHttpsPortField = 443;
            this.adminPortField = 3999;
        }
        
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(80)]
        public int ClientHttpPort {
            get {
                return this.clientHttpPortField;
            }
            set {
                this.clientHttpPortField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(443)]
        public int ClientHttpsPort {
            get {
                return this.clientHttpsPortField;
            }
            set {
                this.clientHttpsPortField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(3999)]
        public int AdminPort {
            get {
                return this.adminPortField;
            }
            set {
                this.adminPortField = value;
            }
        }
    }
}
