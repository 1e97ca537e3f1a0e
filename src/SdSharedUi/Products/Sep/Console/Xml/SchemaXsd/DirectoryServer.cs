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
   
    public class DirectoryServer : Schema {
        private ReplicationDirectoryServer replicationDirectoryServerField;

        private string guidField;

        private string nameField;

        private DirectoryServerType typeField;

        private string descriptionField;

        private string refIdField;

        private string serverAddressField;

        private bool useSSLField;

        private long portField;

        private bool portFieldSpecified;

        private string usernameField;

        private string passwordField;

        private string baseDNField;

        public DirectoryServer() {
            this.useSSLField = true;
        }

        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ReplicationDirectoryServer ReplicationDirectoryServer {
            get {
                return this.replicationDirectoryServerField;
            }
            set {
                this.replicationDirectoryServerField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string Guid {
            get {
                return this.guidField;
            }
            set {
                this.guidField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public DirectoryServerType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string RefId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string ServerAddress {
            get {
                return this.serverAddressField;
            }
            set {
                this.serverAddressField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(true)]
        public bool UseSSL {
            get {
                return this.useSSLField;
            }
            set {
                this.useSSLField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public long Port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool PortSpecified {
            get {
                return this.portFieldSpecified;
            }
            set {
                this.portFieldSpecified = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string Username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string BaseDN {
            get {
                return this.baseDNField;
            }
            set {
                this.baseDNField = value;
            }
        }
    }
}
