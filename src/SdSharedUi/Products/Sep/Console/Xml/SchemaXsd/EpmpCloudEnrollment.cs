namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class EpmpCloudEnrollment : TopLevelObject {
        
        private AdditionalEpmpData[] additionalEpmpDataField;
        
        private string idField;
        
        private string clientRegistryIdField;
        
        private string epmpCustomerIdField;
        
        private string epmpDomainIdField;
        
        private string emailField;
        
        private string deviceIdField;
        
        private string encryptedPasswordField;
        
        private string productIdField;
        
        private string enrollmentTimestampField;
        
        private string cloudUserField;
        
        private string cloudPasswdField;
        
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
        public string ClientRegistryId {
            get {
                return this.clientRegistryIdField;
            }
            set {
                this.clientRegistryIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EpmpCustomerId {
            get {
                return this.epmpCustomerIdField;
            }
            set {
                this.epmpCustomerIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EpmpDomainId {
            get {
                return this.epmpDomainIdField;
            }
            set {
                this.epmpDomainIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeviceId {
            get {
                return this.deviceIdField;
            }
            set {
                this.deviceIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EncryptedPassword {
            get {
                return this.encryptedPasswordField;
            }
            set {
                this.encryptedPasswordField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductId {
            get {
                return this.productIdField;
            }
            set {
                this.productIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EnrollmentTimestamp {
            get {
                return this.enrollmentTimestampField;
            }
            set {
                this.enrollmentTimestampField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CloudUser {
            get {
                return this.cloudUserField;
            }
            set {
                this.cloudUserField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CloudPasswd {
            get {
                return this.cloudPasswdField;
            }
            set {
                this.cloudPasswdField = value;
            }
        }
    }
}
