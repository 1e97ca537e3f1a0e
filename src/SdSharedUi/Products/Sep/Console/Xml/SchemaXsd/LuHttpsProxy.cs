namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LuHttpsProxy : Schema {
        private LuHttpsProxyMode modeField;

        private bool lockModeField;

        private string hostField;

        private string portField;

        private bool requireAuthenticationField;

        private LuHttpsProxyAuthenticationType authenticationTypeField;

        private string userNameField;

        private string passwordField;

        private string ntlmUserNameField;

        private string ntlmPasswordField;

        private string ntlmDomainNameField;

        public LuHttpsProxy() {
            this.lockModeField = false;
            this.requireAuthenticationField = false;
            this.authenticationTypeField = LuHttpsProxyAuthenticationType.BASIC;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public LuHttpsProxyMode Mode {
            get {
                return this.modeField;
            }
            set {
                this.modeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockMode {
            get {
                return this.lockModeField;
            }
            set {
                this.lockModeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Host {
            get {
                return this.hostField;
            }
            set {
                this.hostField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool RequireAuthentication {
            get {
                return this.requireAuthenticationField;
            }
            set {
                this.requireAuthenticationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(LuHttpsProxyAuthenticationType.BASIC)]
        public LuHttpsProxyAuthenticationType AuthenticationType {
            get {
                return this.authenticationTypeField;
            }
            set {
                this.authenticationTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NtlmUserName {
            get {
                return this.ntlmUserNameField;
            }
            set {
                this.ntlmUserNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NtlmPassword {
            get {
                return this.ntlmPasswordField;
            }
            set {
                this.ntlmPasswordField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NtlmDomainName {
            get {
                return this.ntlmDomainNameField;
            }
            set {
                this.ntlmDomainNameField = value;
            }
        }
    }
}
