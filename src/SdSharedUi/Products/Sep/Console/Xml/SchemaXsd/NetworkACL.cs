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
    
    public class NetworkACL : Schema {
        private IpAddress[] ipAddressField;

        private SubNet[] subNetField;

        private bool enableField;

        private bool enableFieldSpecified;

        private NetworkACLDefaultMode defaultModeField;
        
        [XmlElementAttribute("IpAddress", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IpAddress[] IpAddress {
            get {
                return this.ipAddressField;
            }
            set {
                this.ipAddressField = value;
            }
        }
        
        [XmlElementAttribute("SubNet", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SubNet[] SubNet {
            get {
                return this.subNetField;
            }
            set {
                this.subNetField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public bool Enable {
            get {
                return this.enableField;
            }
            set {
                this.enableField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool EnableSpecified {
            get {
                return this.enableFieldSpecified;
            }
            set {
                this.enableFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public NetworkACLDefaultMode DefaultMode {
            get {
                return this.defaultModeField;
            }
            set {
                this.defaultModeField = value;
            }
        }
    }
}
