namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ServerThroughput : Schema {

        private int clientRequestFailurePerSecondField;

        private bool clientRequestFailurePerSecondFieldSpecified;

        private int heartBeatPerSecondField;

        private bool heartBeatPerSecondFieldSpecified;

        private int profileDownloadPerSecondField;

        private bool profileDownloadPerSecondFieldSpecified;

        private int idsDownloadPerSecondField;

        private bool idsDownloadPerSecondFieldSpecified;

        private int learnedAppPerSecondField;

        private bool learnedAppPerSecondFieldSpecified;

        private int agentInfoUpdatePerSecondField;

        private bool agentInfoUpdatePerSecondFieldSpecified;

        private int agentSecurityLogPerSecondField;

        private bool agentSecurityLogPerSecondFieldSpecified;

        private int agentSystemLogPerSecondField;

        private bool agentSystemLogPerSecondFieldSpecified;

        private int agentTrafficLogPerSecondField;

        private bool agentTrafficLogPerSecondFieldSpecified;

        private int agentPacketLogPerSecondField;

        private bool agentPacketLogPerSecondFieldSpecified;

        private int agentBehaviorLogPerSecondField;

        private bool agentBehaviorLogPerSecondFieldSpecified;

        private int enforcerSystemLogPerSecondField;

        private bool enforcerSystemLogPerSecondFieldSpecified;

        private int enforcerTrafficLogPerSecondField;

        private bool enforcerTrafficLogPerSecondFieldSpecified;

        private int enforcerClientLogPerSecondField;

        private bool enforcerClientLogPerSecondFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ClientRequestFailurePerSecond {
            get {
                return this.clientRequestFailurePerSecondField;
            }
            set {
                this.clientRequestFailurePerSecondField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClientRequestFailurePerSecondSpecified {
            get {
                return this.clientRequestFailurePerSecondFieldSpecified;
            }
            set {
                this.clientRequestFailurePerSecondFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int HeartBeatPerSecond {
            get {
                return this.heartBeatPerSecondField;
            }
            set {
                this.heartBeatPerSecondField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HeartBeatPerSecondSpecified {
            get {
                return this.heartBeatPerSecondFieldSpecified;
            }
            set {
                this.heartBeatPerSecondFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ProfileDownloadPerSecond {
            get {
                return this.profileDownloadPerSecondField;
            }
            set {
                this.profileDownloadPerSecondField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProfileDownloadPerSecondSpecified {
            get {
                return this.profileDownloadPerSecondFieldSpecified;
            }
            set {
                this.profileDownloadPerSecondFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int IdsDownloadPerSecond {
            get {
                return this.idsDownloadPerSecondField;
            }
            set {
                this.idsDownloadPerSecondField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdsDownloadPerSecondSpecified {
            get {
                return this.idsDownloadPerSecondFieldSpecified;
            }
            set {
                this.idsDownloadPerSecondFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LearnedAppPerSecond {
            get {
                return this.learnedAppPerSecondField;
            }
            set {
                this.learnedAppPerSecondField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LearnedAppPerSecondSpecified {
            get {
                return this.learnedAppPerSecondFieldSpecified;
            }
            set {
                this.learnedAppPerSecondFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int AgentInfoUpdatePerSecond {
            get {
                return this.agentInfoUpdatePerSecondField;
            }
            set {
                this.agentInfoUpdatePerSecondField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AgentInfoUpdatePerSecondSpecified {
            get {
                return this.agentInfoUpdatePerSecondFieldSpecified;
            }
            set {
                this.agentInfoUpdatePerSecondFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int AgentSecurityLogPerSecond {
            get {
                return this.agentSecurityLogPerSecondField;
            }
            set {
                this.agentSecurityLogPerSecondField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AgentSecurityLogPerSecondSpecified {
            get {
                return this.agentSecurityLogPerSecondFieldSpecified;
            }
            set {
                this.agentSecurityLogPerSecondFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int AgentSystemLogPerSecond {
            get {
                return this.agentSystemLogPerSecondField;
            }
            set {
                this.agentSystemLogPerSecondField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AgentSystemLogPerSecondSpecified {
            get {
                return this.agentSystemLogPerSecondFieldSpecified;
            }
            set {
                this.agentSystemLogPerSecondFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int AgentTrafficLogPerSecond {
            get {
                return this.agentTrafficLogPerSecondField;
            }
            set {
                this.agentTrafficLogPerSecondField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AgentTrafficLogPerSecondSpecified {
            get {
                return this.agentTrafficLogPerSecondFieldSpecified;
            }
            set {
                this.agentTrafficLogPerSecondFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int AgentPacketLogPerSecond {
            get {
                return this.agentPacketLogPerSecondField;
            }
            set {
                this.agentPacketLogPerSecondField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AgentPacketLogPerSecondSpecified {
            get {
                return this.agentPacketLogPerSecondFieldSpecified;
            }
            set {
                this.agentPacketLogPerSecondFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int AgentBehaviorLogPerSecond {
            get {
                return this.agentBehaviorLogPerSecondField;
            }
            set {
                this.agentBehaviorLogPerSecondField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AgentBehaviorLogPerSecondSpecified {
            get {
                return this.agentBehaviorLogPerSecondFieldSpecified;
            }
            set {
                this.agentBehaviorLogPerSecondFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int EnforcerSystemLogPerSecond {
            get {
                return this.enforcerSystemLogPerSecondField;
            }
            set {
                this.enforcerSystemLogPerSecondField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnforcerSystemLogPerSecondSpecified {
            get {
                return this.enforcerSystemLogPerSecondFieldSpecified;
            }
            set {
                this.enforcerSystemLogPerSecondFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int EnforcerTrafficLogPerSecond {
            get {
                return this.enforcerTrafficLogPerSecondField;
            }
            set {
                this.enforcerTrafficLogPerSecondField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnforcerTrafficLogPerSecondSpecified {
            get {
                return this.enforcerTrafficLogPerSecondFieldSpecified;
            }
            set {
                this.enforcerTrafficLogPerSecondFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int EnforcerClientLogPerSecond {
            get {
                return this.enforcerClientLogPerSecondField;
            }
            set {
                this.enforcerClientLogPerSecondField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnforcerClientLogPerSecondSpecified {
            get {
                return this.enforcerClientLogPerSecondFieldSpecified;
            }
            set {
                this.enforcerClientLogPerSecondFieldSpecified = value;
            }
        }
    }
}
