namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ExternalCommunication : Schema {
        private LuHttpProxy luHttpProxyField;

        private LuHttpsProxy luHttpsProxyField;

        private LuFtpProxy luFtpProxyField;

        private MacProxySettings macProxySettingsField;

        private PrivateInsightServerGroup[] privateInsightServerGroupField;

        private AmlLowBandwidth amlLowBandwidthField;

        private bool enableField;

        private bool enableSubmissionsField;

        private bool enableMrCleanSubmissionsField;

        private bool enableAVSubmissionsField;

        private bool enableAVSilentSubmissionsField;

        private bool enableSONARBadSubmissionsField;

        private bool enableSONARGoodSubmissionsField;

        private bool enableSONARAdvGoodSubmissionsField;

        private bool enableIntrusionPrevSubmissionsField;

        private bool enableClientDataSubmissionsField;

        private bool enableFileSubmissionsField;

        private bool enableStatPingsField;

        private bool lockEnableSubmissionsField;

        private bool lockEnableAVSubmissionsField;

        private bool lockEnableAVSilentSubmissionsField;

        private bool lockEnableSONARBadSubmissionsField;

        private bool lockEnableSONARGoodSubmissionsField;

        private bool lockEnableSONARAdvGoodSubmissionsField;

        private bool lockEnableIntrusionPrevSubmissionsField;

        private bool lockEnableClientDataSubmissionsField;

        private bool lockEnableFileSubmissionsField;

        private bool enableReputationField;

        private bool lockEnableReputationField;

        private ExternalCommunicationPrivateInsightServerType privateInsightServerTypeField;

        private bool enablePrivateInsightServerField;

        private bool enableFailoverToAlvovioServerField;

        public ExternalCommunication() {
            this.enableField = true;
            this.enableSubmissionsField = true;
            this.enableMrCleanSubmissionsField = true;
            this.enableAVSubmissionsField = true;
            this.enableAVSilentSubmissionsField = true;
            this.enableSONARBadSubmissionsField = true;
            this.enableSONARGoodSubmissionsField = true;
            this.enableSONARAdvGoodSubmissionsField = true;
            this.enableIntrusionPrevSubmissionsField = true;
            this.enableClientDataSubmissionsField = false;
            this.enableFileSubmissionsField = true;
            this.enableStatPingsField = true;
            this.lockEnableSubmissionsField = false;
            this.lockEnableAVSubmissionsField = false;
            this.lockEnableAVSilentSubmissionsField = false;
            this.lockEnableSONARBadSubmissionsField = false;
            this.lockEnableSONARGoodSubmissionsField = false;
            this.lockEnableSONARAdvGoodSubmissionsField = false;
            this.lockEnableIntrusionPrevSubmissionsField = false;
            this.lockEnableClientDataSubmissionsField = false;
            this.lockEnableFileSubmissionsField = false;
            this.enableReputationField = true;
            this.lockEnableReputationField = false;
            this.privateInsightServerTypeField = ExternalCommunicationPrivateInsightServerType.ATP;
            this.enablePrivateInsightServerField = false;
            this.enableFailoverToAlvovioServerField = true;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuHttpProxy LuHttpProxy {
            get {
                return this.luHttpProxyField;
            }
            set {
                this.luHttpProxyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuHttpsProxy LuHttpsProxy {
            get {
                return this.luHttpsProxyField;
            }
            set {
                this.luHttpsProxyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuFtpProxy LuFtpProxy {
            get {
                return this.luFtpProxyField;
            }
            set {
                this.luFtpProxyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MacProxySettings MacProxySettings {
            get {
                return this.macProxySettingsField;
            }
            set {
                this.macProxySettingsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PrivateInsightServerGroup", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PrivateInsightServerGroup[] PrivateInsightServerGroup {
            get {
                return this.privateInsightServerGroupField;
            }
            set {
                this.privateInsightServerGroupField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AmlLowBandwidth AmlLowBandwidth {
            get {
                return this.amlLowBandwidthField;
            }
            set {
                this.amlLowBandwidthField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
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
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableSubmissions {
            get {
                return this.enableSubmissionsField;
            }
            set {
                this.enableSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableMrCleanSubmissions {
            get {
                return this.enableMrCleanSubmissionsField;
            }
            set {
                this.enableMrCleanSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableAVSubmissions {
            get {
                return this.enableAVSubmissionsField;
            }
            set {
                this.enableAVSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableAVSilentSubmissions {
            get {
                return this.enableAVSilentSubmissionsField;
            }
            set {
                this.enableAVSilentSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableSONARBadSubmissions {
            get {
                return this.enableSONARBadSubmissionsField;
            }
            set {
                this.enableSONARBadSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableSONARGoodSubmissions {
            get {
                return this.enableSONARGoodSubmissionsField;
            }
            set {
                this.enableSONARGoodSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableSONARAdvGoodSubmissions {
            get {
                return this.enableSONARAdvGoodSubmissionsField;
            }
            set {
                this.enableSONARAdvGoodSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableIntrusionPrevSubmissions {
            get {
                return this.enableIntrusionPrevSubmissionsField;
            }
            set {
                this.enableIntrusionPrevSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnableClientDataSubmissions {
            get {
                return this.enableClientDataSubmissionsField;
            }
            set {
                this.enableClientDataSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableFileSubmissions {
            get {
                return this.enableFileSubmissionsField;
            }
            set {
                this.enableFileSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableStatPings {
            get {
                return this.enableStatPingsField;
            }
            set {
                this.enableStatPingsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableSubmissions {
            get {
                return this.lockEnableSubmissionsField;
            }
            set {
                this.lockEnableSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableAVSubmissions {
            get {
                return this.lockEnableAVSubmissionsField;
            }
            set {
                this.lockEnableAVSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableAVSilentSubmissions {
            get {
                return this.lockEnableAVSilentSubmissionsField;
            }
            set {
                this.lockEnableAVSilentSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableSONARBadSubmissions {
            get {
                return this.lockEnableSONARBadSubmissionsField;
            }
            set {
                this.lockEnableSONARBadSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableSONARGoodSubmissions {
            get {
                return this.lockEnableSONARGoodSubmissionsField;
            }
            set {
                this.lockEnableSONARGoodSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableSONARAdvGoodSubmissions {
            get {
                return this.lockEnableSONARAdvGoodSubmissionsField;
            }
            set {
                this.lockEnableSONARAdvGoodSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableIntrusionPrevSubmissions {
            get {
                return this.lockEnableIntrusionPrevSubmissionsField;
            }
            set {
                this.lockEnableIntrusionPrevSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableClientDataSubmissions {
            get {
                return this.lockEnableClientDataSubmissionsField;
            }
            set {
                this.lockEnableClientDataSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableFileSubmissions {
            get {
                return this.lockEnableFileSubmissionsField;
            }
            set {
                this.lockEnableFileSubmissionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableReputation {
            get {
                return this.enableReputationField;
            }
            set {
                this.enableReputationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableReputation {
            get {
                return this.lockEnableReputationField;
            }
            set {
                this.lockEnableReputationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ExternalCommunicationPrivateInsightServerType.ATP)]
        public ExternalCommunicationPrivateInsightServerType PrivateInsightServerType {
            get {
                return this.privateInsightServerTypeField;
            }
            set {
                this.privateInsightServerTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnablePrivateInsightServer {
            get {
                return this.enablePrivateInsightServerField;
            }
            set {
                this.enablePrivateInsightServerField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableFailoverToAlvovioServer {
            get {
                return this.enableFailoverToAlvovioServerField;
            }
            set {
                this.enableFailoverToAlvovioServerField = value;
            }
        }
    }
}
