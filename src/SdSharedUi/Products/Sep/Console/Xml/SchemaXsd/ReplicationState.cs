namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReplicationState : Schema {

        private long lastReplicationAttempTimeField;

        private bool lastReplicationAttempTimeFieldSpecified;

        private ReplicationStateLastReplicationResult lastReplicationResultField;

        private bool lastReplicationResultFieldSpecified;

        private ReplicationStateReplicatorClientStatus replicatorClientStatusField;

        private bool replicatorClientStatusFieldSpecified;

        private int replicatorClientProgressField;

        private bool replicatorClientProgressFieldSpecified;

        private string replicatorClientSourceSiteIdField;

        private string replicatorClientSourceSiteNameField;

        private string replicatorClientSourceSiteServerIpField;

        private ReplicationStateReplicatorListenerStatus replicatorListenerStatusField;

        private bool replicatorListenerStatusFieldSpecified;

        private string replicatorListenerClientSiteIdField;

        private string replicatorListenerClientSiteNameField;

        private string replicatorListenerClientIpField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long LastReplicationAttempTime {
            get {
                return this.lastReplicationAttempTimeField;
            }
            set {
                this.lastReplicationAttempTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LastReplicationAttempTimeSpecified {
            get {
                return this.lastReplicationAttempTimeFieldSpecified;
            }
            set {
                this.lastReplicationAttempTimeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ReplicationStateLastReplicationResult LastReplicationResult {
            get {
                return this.lastReplicationResultField;
            }
            set {
                this.lastReplicationResultField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LastReplicationResultSpecified {
            get {
                return this.lastReplicationResultFieldSpecified;
            }
            set {
                this.lastReplicationResultFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ReplicationStateReplicatorClientStatus ReplicatorClientStatus {
            get {
                return this.replicatorClientStatusField;
            }
            set {
                this.replicatorClientStatusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReplicatorClientStatusSpecified {
            get {
                return this.replicatorClientStatusFieldSpecified;
            }
            set {
                this.replicatorClientStatusFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ReplicatorClientProgress {
            get {
                return this.replicatorClientProgressField;
            }
            set {
                this.replicatorClientProgressField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReplicatorClientProgressSpecified {
            get {
                return this.replicatorClientProgressFieldSpecified;
            }
            set {
                this.replicatorClientProgressFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReplicatorClientSourceSiteId {
            get {
                return this.replicatorClientSourceSiteIdField;
            }
            set {
                this.replicatorClientSourceSiteIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReplicatorClientSourceSiteName {
            get {
                return this.replicatorClientSourceSiteNameField;
            }
            set {
                this.replicatorClientSourceSiteNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReplicatorClientSourceSiteServerIp {
            get {
                return this.replicatorClientSourceSiteServerIpField;
            }
            set {
                this.replicatorClientSourceSiteServerIpField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ReplicationStateReplicatorListenerStatus ReplicatorListenerStatus {
            get {
                return this.replicatorListenerStatusField;
            }
            set {
                this.replicatorListenerStatusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReplicatorListenerStatusSpecified {
            get {
                return this.replicatorListenerStatusFieldSpecified;
            }
            set {
                this.replicatorListenerStatusFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReplicatorListenerClientSiteId {
            get {
                return this.replicatorListenerClientSiteIdField;
            }
            set {
                this.replicatorListenerClientSiteIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReplicatorListenerClientSiteName {
            get {
                return this.replicatorListenerClientSiteNameField;
            }
            set {
                this.replicatorListenerClientSiteNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReplicatorListenerClientIp {
            get {
                return this.replicatorListenerClientIpField;
            }
            set {
                this.replicatorListenerClientIpField = value;
            }
        }
    }
}
