namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class EpmpOAuth2Client : TopLevelObject {
        
        private AdditionalEpmpData[] additionalEpmpDataField;
        
        private string idField;
        
        private string epmpCloudEnrollmentIdField;
        
        private string encryptedClientIdField;
        
        private string encryptedClientSecretField;
        
        private string client_nameField;
        
        private string grant_typesField;
        
        private string scopeField;
        
        private string client_credentials_privsField;
        
        private string access_tokenField;
        
        private string token_typeField;
        
        private string expires_inField;
        
        private string powerSAuthTokenField;
        
        private string sepmSiteIdField;
        
        private string sepmServerIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AdditionalEpmpData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AdditionalEpmpData[] AdditionalEpmpData {
            get {
                return this.additionalEpmpDataField;
            }
            set {
                this.additionalEpmpDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EpmpCloudEnrollmentId {
            get {
                return this.epmpCloudEnrollmentIdField;
            }
            set {
                this.epmpCloudEnrollmentIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EncryptedClientId {
            get {
                return this.encryptedClientIdField;
            }
            set {
                this.encryptedClientIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EncryptedClientSecret {
            get {
                return this.encryptedClientSecretField;
            }
            set {
                this.encryptedClientSecretField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string client_name {
            get {
                return this.client_nameField;
            }
            set {
                this.client_nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string grant_types {
            get {
                return this.grant_typesField;
            }
            set {
                this.grant_typesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string scope {
            get {
                return this.scopeField;
            }
            set {
                this.scopeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string client_credentials_privs {
            get {
                return this.client_credentials_privsField;
            }
            set {
                this.client_credentials_privsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string access_token {
            get {
                return this.access_tokenField;
            }
            set {
                this.access_tokenField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string token_type {
            get {
                return this.token_typeField;
            }
            set {
                this.token_typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string expires_in {
            get {
                return this.expires_inField;
            }
            set {
                this.expires_inField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PowerSAuthToken {
            get {
                return this.powerSAuthTokenField;
            }
            set {
                this.powerSAuthTokenField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SepmSiteId {
            get {
                return this.sepmSiteIdField;
            }
            set {
                this.sepmSiteIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SepmServerId {
            get {
                return this.sepmServerIdField;
            }
            set {
                this.sepmServerIdField = value;
            }
        }
    }
}
