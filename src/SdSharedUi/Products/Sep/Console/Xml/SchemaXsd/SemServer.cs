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
  
    public class SemServer : Schema {
        private NetworkSetting networkSettingField;

        private ConsoleNetworkACL consoleNetworkACLField;

        private TransportServerCertificate transportServerCertificateField;

        private EmailServerConfig emailServerConfigField;

        private DirectoryServerIntegration directoryServerIntegrationField;

        private ServerBackupConfig serverBackupConfigField;

        private ProxyServerConfig proxyServerConfigField;

        private FtpProxyServerConfig ftpProxyServerConfigField;

        private WhitelistLiveUpdateConfig whitelistLiveUpdateConfigField;

        private FullContentsDistributionConfig fullContentsDistributionConfigField;

        private string idField;

        private string nameField;

        private string descriptionField;

        private string refIdField;

        private long creationTimeField;

        private bool hasSecurIdField;

        private int companySizeField;

        public SemServer() {
            this.hasSecurIdField = false;
            this.companySizeField = 0;
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NetworkSetting NetworkSetting {
            get {
                return this.networkSettingField;
            }
            set {
                this.networkSettingField = value;
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ConsoleNetworkACL ConsoleNetworkACL {
            get {
                return this.consoleNetworkACLField;
            }
            set {
                this.consoleNetworkACLField = value;
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TransportServerCertificate TransportServerCertificate {
            get {
                return this.transportServerCertificateField;
            }
            set {
                this.transportServerCertificateField = value;
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EmailServerConfig EmailServerConfig {
            get {
                return this.emailServerConfigField;
            }
            set {
                this.emailServerConfigField = value;
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DirectoryServerIntegration DirectoryServerIntegration {
            get {
                return this.directoryServerIntegrationField;
            }
            set {
                this.directoryServerIntegrationField = value;
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ServerBackupConfig ServerBackupConfig {
            get {
                return this.serverBackupConfigField;
            }
            set {
                this.serverBackupConfigField = value;
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ProxyServerConfig ProxyServerConfig {
            get {
                return this.proxyServerConfigField;
            }
            set {
                this.proxyServerConfigField = value;
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FtpProxyServerConfig FtpProxyServerConfig {
            get {
                return this.ftpProxyServerConfigField;
            }
            set {
                this.ftpProxyServerConfigField = value;
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public WhitelistLiveUpdateConfig WhitelistLiveUpdateConfig {
            get {
                return this.whitelistLiveUpdateConfigField;
            }
            set {
                this.whitelistLiveUpdateConfigField = value;
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FullContentsDistributionConfig FullContentsDistributionConfig {
            get {
                return this.fullContentsDistributionConfigField;
            }
            set {
                this.fullContentsDistributionConfigField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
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
        public long CreationTime {
            get {
                return this.creationTimeField;
            }
            set {
                this.creationTimeField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(false)]
        public bool HasSecurId {
            get {
                return this.hasSecurIdField;
            }
            set {
                this.hasSecurIdField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(0)]
        public int CompanySize {
            get {
                return this.companySizeField;
            }
            set {
                this.companySizeField = value;
            }
        }
    }
}
