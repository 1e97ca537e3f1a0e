namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PrivateInsightServer : Schema {
        private TransportServerCertificate[] transportServerCertificateField;

        private string nameField;

        private string descriptionField;

        private string refIdField;

        private bool enableField;

        private string addressField;

        private int portField;

        private PrivateInsightServerProtocol protocolField;

        private bool httpsVerifyCAField;

        private bool legacyClientSupportField;

        public PrivateInsightServer() {
            this.enableField = false;
            this.protocolField = PrivateInsightServerProtocol.HTTP;
            this.httpsVerifyCAField = false;
            this.legacyClientSupportField = false;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TransportServerCertificate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TransportServerCertificate[] TransportServerCertificate {
            get {
                return this.transportServerCertificateField;
            }
            set {
                this.transportServerCertificateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RefId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Enable {
            get {
                return this.enableField;
            }
            set {
                this.enableField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(PrivateInsightServerProtocol.HTTP)]
        public PrivateInsightServerProtocol Protocol {
            get {
                return this.protocolField;
            }
            set {
                this.protocolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool HttpsVerifyCA {
            get {
                return this.httpsVerifyCAField;
            }
            set {
                this.httpsVerifyCAField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LegacyClientSupport {
            get {
                return this.legacyClientSupportField;
            }
            set {
                this.legacyClientSupportField = value;
            }
        }
    }
}
