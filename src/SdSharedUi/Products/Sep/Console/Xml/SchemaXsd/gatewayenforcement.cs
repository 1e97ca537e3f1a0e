namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GatewayEnforcement : Schema {
        private EnforcerFailover enforcerFailoverField;

        private BypassDhcpRequest bypassDhcpRequestField;

        private BypassDnsRequest bypassDnsRequestField;

        private BypassARP bypassARPField;

        private BypassIpv6 bypassIpv6Field;

        private BypassOtherProtocol bypassOtherProtocolField;

        private GatewayEnforcerMode gatewayEnforcerModeField;

        private AuthSection authSectionField;

        private GatewayAllowLegacyClient gatewayAllowLegacyClientField;

        private GatewayEnableLocalAuth gatewayEnableLocalAuthField;

        private EnableNetworkTimeProtocol enableNetworkTimeProtocolField;

        private SEPMHealthCheck sEPMHealthCheckField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EnforcerFailover EnforcerFailover {
            get {
                return this.enforcerFailoverField;
            }
            set {
                this.enforcerFailoverField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BypassDhcpRequest BypassDhcpRequest {
            get {
                return this.bypassDhcpRequestField;
            }
            set {
                this.bypassDhcpRequestField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BypassDnsRequest BypassDnsRequest {
            get {
                return this.bypassDnsRequestField;
            }
            set {
                this.bypassDnsRequestField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BypassARP BypassARP {
            get {
                return this.bypassARPField;
            }
            set {
                this.bypassARPField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BypassIpv6 BypassIpv6 {
            get {
                return this.bypassIpv6Field;
            }
            set {
                this.bypassIpv6Field = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BypassOtherProtocol BypassOtherProtocol {
            get {
                return this.bypassOtherProtocolField;
            }
            set {
                this.bypassOtherProtocolField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GatewayEnforcerMode GatewayEnforcerMode {
            get {
                return this.gatewayEnforcerModeField;
            }
            set {
                this.gatewayEnforcerModeField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AuthSection AuthSection {
            get {
                return this.authSectionField;
            }
            set {
                this.authSectionField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GatewayAllowLegacyClient GatewayAllowLegacyClient {
            get {
                return this.gatewayAllowLegacyClientField;
            }
            set {
                this.gatewayAllowLegacyClientField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GatewayEnableLocalAuth GatewayEnableLocalAuth {
            get {
                return this.gatewayEnableLocalAuthField;
            }
            set {
                this.gatewayEnableLocalAuthField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EnableNetworkTimeProtocol EnableNetworkTimeProtocol {
            get {
                return this.enableNetworkTimeProtocolField;
            }
            set {
                this.enableNetworkTimeProtocolField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SEPMHealthCheck SEPMHealthCheck {
            get {
                return this.sEPMHealthCheckField;
            }
            set {
                this.sEPMHealthCheckField = value;
            }
        }
    }
}
