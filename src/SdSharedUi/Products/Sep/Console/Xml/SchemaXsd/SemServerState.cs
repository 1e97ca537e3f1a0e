namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class SemServerState : TopLevelObject {
        
        private IpAddress[] ipAddressField;
        
        private ServerHealth serverHealthField;
        
        private ReplicationState[] replicationStateField;
        
        private DirectoryServerSyncState directoryServerSyncStateField;
        
        private SystemInfo systemInfoField;
        
        private ServerThroughput serverThroughputField;
        
        private TelemetryState telemetryStateField;
        
        private FirstLuState firstLuStateField;
        
        private string idField;
        
        private string ownerIdField;
        
        private string semServerProductNameField;
        
        private string semServerProductVersionField;
        
        private string hostNameField;
        
        private string fQDNField;
        
        private string osField;
        
        private long serverStartTimeField;
        
        private bool serverStartTimeFieldSpecified;
        
        private long lastCheckpointTimeField;
        
        private bool lastCheckpointTimeFieldSpecified;
        
        private SemServerStateStatus statusField;
        
        private bool statusFieldSpecified;
        
        private int httpPortField;
        
        private int httpsPortField;
        
        private int secondaryHttpPortField;
        
        private int secondaryHttpsPortField;
        
        private bool liveUpdateDisabledField;
        
        private long lastCertificateUpdateTimeField;
        
        private bool lastCertificateUpdateTimeFieldSpecified;
        
        public SemServerState() {
            this.httpPortField = 80;
            this.httpsPortField = 443;
            this.secondaryHttpPortField = 80;
            this.secondaryHttpsPortField = 443;
            this.liveUpdateDisabledField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IpAddress", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IpAddress[] IpAddress {
            get {
                return this.ipAddressField;
            }
            set {
                this.ipAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ServerHealth ServerHealth {
            get {
                return this.serverHealthField;
            }
            set {
                this.serverHealthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ReplicationState", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ReplicationState[] ReplicationState {
            get {
                return this.replicationStateField;
            }
            set {
                this.replicationStateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DirectoryServerSyncState DirectoryServerSyncState {
            get {
                return this.directoryServerSyncStateField;
            }
            set {
                this.directoryServerSyncStateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SystemInfo SystemInfo {
            get {
                return this.systemInfoField;
            }
            set {
                this.systemInfoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ServerThroughput ServerThroughput {
            get {
                return this.serverThroughputField;
            }
            set {
                this.serverThroughputField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TelemetryState TelemetryState {
            get {
                return this.telemetryStateField;
            }
            set {
                this.telemetryStateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FirstLuState FirstLuState {
            get {
                return this.firstLuStateField;
            }
            set {
                this.firstLuStateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OwnerId {
            get {
                return this.ownerIdField;
            }
            set {
                this.ownerIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SemServerProductName {
            get {
                return this.semServerProductNameField;
            }
            set {
                this.semServerProductNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SemServerProductVersion {
            get {
                return this.semServerProductVersionField;
            }
            set {
                this.semServerProductVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HostName {
            get {
                return this.hostNameField;
            }
            set {
                this.hostNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FQDN {
            get {
                return this.fQDNField;
            }
            set {
                this.fQDNField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OS {
            get {
                return this.osField;
            }
            set {
                this.osField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long ServerStartTime {
            get {
                return this.serverStartTimeField;
            }
            set {
                this.serverStartTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ServerStartTimeSpecified {
            get {
                return this.serverStartTimeFieldSpecified;
            }
            set {
                this.serverStartTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long LastCheckpointTime {
            get {
                return this.lastCheckpointTimeField;
            }
            set {
                this.lastCheckpointTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LastCheckpointTimeSpecified {
            get {
                return this.lastCheckpointTimeFieldSpecified;
            }
            set {
                this.lastCheckpointTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SemServerStateStatus Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StatusSpecified {
            get {
                return this.statusFieldSpecified;
            }
            set {
                this.statusFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(80)]
        public int HttpPort {
            get {
                return this.httpPortField;
            }
            set {
                this.httpPortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(443)]
        public int HttpsPort {
            get {
                return this.httpsPortField;
            }
            set {
                this.httpsPortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(80)]
        public int SecondaryHttpPort {
            get {
                return this.secondaryHttpPortField;
            }
            set {
                this.secondaryHttpPortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(443)]
        public int SecondaryHttpsPort {
            get {
                return this.secondaryHttpsPortField;
            }
            set {
                this.secondaryHttpsPortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LiveUpdateDisabled {
            get {
                return this.liveUpdateDisabledField;
            }
            set {
                this.liveUpdateDisabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long LastCertificateUpdateTime {
            get {
                return this.lastCertificateUpdateTimeField;
            }
            set {
                this.lastCertificateUpdateTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LastCertificateUpdateTimeSpecified {
            get {
                return this.lastCertificateUpdateTimeFieldSpecified;
            }
            set {
                this.lastCertificateUpdateTimeFieldSpecified = value;
            }
        }
    }
}
