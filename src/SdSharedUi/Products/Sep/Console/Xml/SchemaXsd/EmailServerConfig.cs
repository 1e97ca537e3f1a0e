namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EmailServerConfig : Schema {
        private string smtpServerAddressField;
        private int smtpServerPortField;
        private bool requireAuthenticationField;
        private string authenticationServerAddressField;
        private string userNameField;
        private string userPasswordField;
        private string reversePathField;
        private string senderAddressField;
        private bool sSLConnectionField;
        private bool tLSConnectionField;

        public EmailServerConfig() {
            this.smtpServerPortField = 25;
            this.sSLConnectionField = false;
            this.tLSConnectionField = false;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SmtpServerAddress {
            get {
                return this.smtpServerAddressField;
            }
            set {
                this.smtpServerAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(25)]
        public int SmtpServerPort {
            get {
                return this.smtpServerPortField;
            }
            set {
                this.smtpServerPortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool RequireAuthentication {
            get {
                return this.requireAuthenticationField;
            }
            set {
                this.requireAuthenticationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AuthenticationServerAddress {
            get {
                return this.authenticationServerAddressField;
            }
            set {
                this.authenticationServerAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UserPassword {
            get {
                return this.userPasswordField;
            }
            set {
                this.userPasswordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReversePath {
            get {
                return this.reversePathField;
            }
            set {
                this.reversePathField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SenderAddress {
            get {
                return this.senderAddressField;
            }
            set {
                this.senderAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool SSLConnection {
            get {
                return this.sSLConnectionField;
            }
            set {
                this.sSLConnectionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool TLSConnection {
            get {
                return this.tLSConnectionField;
            }
            set {
                this.tLSConnectionField = value;
            }
        }
    }
}
