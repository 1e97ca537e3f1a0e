#pragma warning disable CS1591

namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FwSmartDns : Schema {
        
        private bool enableField;
        
        public FwSmartDns() {
            this.enableField = true;
        }
        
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FwSmartDhcp : Schema {
        
        private bool enableField;
        
        public FwSmartDhcp() {
            this.enableField = true;
        }
        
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FwIDS : Schema {
        
        private bool enableField;

        private bool lockedField;

        private bool lockFwIDSOptionsField;
        
        public FwIDS() {
            this.enableField = true;
            this.lockedField = true;
            this.lockFwIDSOptionsField = false;
        }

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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Locked {
            get {
                return this.lockedField;
            }
            set {
                this.lockedField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockFwIDSOptions {
            get {
                return this.lockFwIDSOptionsField;
            }
            set {
                this.lockFwIDSOptionsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AskAppPrompt : Schema {
        
        private bool enableField;

        private string additionalTextField;
        
        public AskAppPrompt() {
            this.enableField = true;
        }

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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AdditionalText {
            get {
                return this.additionalTextField;
            }
            set {
                this.additionalTextField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class LocalAppBlockingNotification : Schema {
        
        private bool enableField;

        private string additionalTextField;
        
        public LocalAppBlockingNotification() {
            this.enableField = true;
        }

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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AdditionalText {
            get {
                return this.additionalTextField;
            }
            set {
                this.additionalTextField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SecuritySetting : Schema {
        
        private LocalAppBlockingNotification localAppBlockingNotificationField;
        
        private AskAppPrompt askAppPromptField;
        
        private FwIDS fwIDSField;

        private FwSmartDhcp fwSmartDhcpField;

        private FwSmartDns fwSmartDnsField;

        private FwSmartWins fwSmartWinsField;

        private FwSmartArp fwSmartArpField;

        private FwSmartSmcTraffic fwSmartSmcTrafficField;

        private FwPortScan fwPortScanField;

        private FwDosProtection fwDosProtectionField;

        private FwTokenRingTraffic fwTokenRingTrafficField;

        private FwReverseDNS fwReverseDNSField;

        private FwSmartAntiAppHijack fwSmartAntiAppHijackField;

        private FwNetbiosProtection fwNetbiosProtectionField;

        private FwTrojanProtection fwTrojanProtectionField;

        private FwDriverLevelProtection fwDriverLevelProtectionField;

        private FwAntiIpSpoofing fwAntiIpSpoofingField;
        
        private FwAntiMacSpoofing fwAntiMacSpoofingField;
        
        private FwStealthModeBrowsing fwStealthModeBrowsingField;
        
        private FwOsFingerprintMasq fwOsFingerprintMasqField;
        
        private FwActiveResponse fwActiveResponseField;
        
        private FwAntiAppHijacking fwAntiAppHijackingField;
        
        private FwUnregulatedHosts fwUnregulatedHostsField;

        private P2P p2PField;

        private WindowsIntegration windowsIntegrationField;

        private FwBlockSuspicious fwBlockSuspiciousField;

        private FwStealthMode fwStealthModeField;

        private OSIntegration oSIntegrationField;

        private bool fwSmartNTPField;

        public SecuritySetting() {
            this.fwSmartNTPField = true;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LocalAppBlockingNotification LocalAppBlockingNotification {
            get {
                return this.localAppBlockingNotificationField;
            }
            set {
                this.localAppBlockingNotificationField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AskAppPrompt AskAppPrompt {
            get {
                return this.askAppPromptField;
            }
            set {
                this.askAppPromptField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwIDS FwIDS {
            get {
                return this.fwIDSField;
            }
            set {
                this.fwIDSField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwSmartDhcp FwSmartDhcp {
            get {
                return this.fwSmartDhcpField;
            }
            set {
                this.fwSmartDhcpField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwSmartDns FwSmartDns {
            get {
                return this.fwSmartDnsField;
            }
            set {
                this.fwSmartDnsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwSmartWins FwSmartWins {
            get {
                return this.fwSmartWinsField;
            }
            set {
                this.fwSmartWinsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwSmartArp FwSmartArp {
            get {
                return this.fwSmartArpField;
            }
            set {
                this.fwSmartArpField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwSmartSmcTraffic FwSmartSmcTraffic {
            get {
                return this.fwSmartSmcTrafficField;
            }
            set {
                this.fwSmartSmcTrafficField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwPortScan FwPortScan {
            get {
                return this.fwPortScanField;
            }
            set {
                this.fwPortScanField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwDosProtection FwDosProtection {
            get {
                return this.fwDosProtectionField;
            }
            set {
                this.fwDosProtectionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwTokenRingTraffic FwTokenRingTraffic {
            get {
                return this.fwTokenRingTrafficField;
            }
            set {
                this.fwTokenRingTrafficField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwReverseDNS FwReverseDNS {
            get {
                return this.fwReverseDNSField;
            }
            set {
                this.fwReverseDNSField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwSmartAntiAppHijack FwSmartAntiAppHijack {
            get {
                return this.fwSmartAntiAppHijackField;
            }
            set {
                this.fwSmartAntiAppHijackField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwNetbiosProtection FwNetbiosProtection {
            get {
                return this.fwNetbiosProtectionField;
            }
            set {
                this.fwNetbiosProtectionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwTrojanProtection FwTrojanProtection {
            get {
                return this.fwTrojanProtectionField;
            }
            set {
                this.fwTrojanProtectionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwDriverLevelProtection FwDriverLevelProtection {
            get {
                return this.fwDriverLevelProtectionField;
            }
            set {
                this.fwDriverLevelProtectionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwAntiIpSpoofing FwAntiIpSpoofing {
            get {
                return this.fwAntiIpSpoofingField;
            }
            set {
                this.fwAntiIpSpoofingField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwAntiMacSpoofing FwAntiMacSpoofing {
            get {
                return this.fwAntiMacSpoofingField;
            }
            set {
                this.fwAntiMacSpoofingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwStealthModeBrowsing FwStealthModeBrowsing {
            get {
                return this.fwStealthModeBrowsingField;
            }
            set {
                this.fwStealthModeBrowsingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwOsFingerprintMasq FwOsFingerprintMasq {
            get {
                return this.fwOsFingerprintMasqField;
            }
            set {
                this.fwOsFingerprintMasqField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwActiveResponse FwActiveResponse {
            get {
                return this.fwActiveResponseField;
            }
            set {
                this.fwActiveResponseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwAntiAppHijacking FwAntiAppHijacking {
            get {
                return this.fwAntiAppHijackingField;
            }
            set {
                this.fwAntiAppHijackingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwUnregulatedHosts FwUnregulatedHosts {
            get {
                return this.fwUnregulatedHostsField;
            }
            set {
                this.fwUnregulatedHostsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public P2P P2P {
            get {
                return this.p2PField;
            }
            set {
                this.p2PField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public WindowsIntegration WindowsIntegration {
            get {
                return this.windowsIntegrationField;
            }
            set {
                this.windowsIntegrationField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwBlockSuspicious FwBlockSuspicious {
            get {
                return this.fwBlockSuspiciousField;
            }
            set {
                this.fwBlockSuspiciousField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwStealthMode FwStealthMode {
            get {
                return this.fwStealthModeField;
            }
            set {
                this.fwStealthModeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OSIntegration OSIntegration {
            get {
                return this.oSIntegrationField;
            }
            set {
                this.oSIntegrationField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool FwSmartNTP {
            get {
                return this.fwSmartNTPField;
            }
            set {
                this.fwSmartNTPField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class IgnoredParentFirewallRuleIdArray : Schema {
        
        private System.Guid[] guidField;
        private bool enableField;
        
        public IgnoredParentFirewallRuleIdArray() {
            this.enableField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Guid", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Guid[] Guid {
            get {
                return this.guidField;
            }
            set {
                this.guidField = value;
            }
        }
        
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BaselineFirewallRuleArray : Schema {
        
        private FirewallRule[] firewallRuleField;
        private bool enableField;
        
        public BaselineFirewallRuleArray() {
            this.enableField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FirewallRule", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FirewallRule[] FirewallRule {
            get {
                return this.firewallRuleField;
            }
            set {
                this.firewallRuleField = value;
            }
        }
        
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FirewallRule : Schema {
        
        private TriggerCondition triggerConditionField;
        
        private Action actionField;
        
        private bool enableField;
        
        private string ruleTypeField;
        
        private string idField;
        
        private string nameField;
        
        private string descriptionField;
        
        private string refIdField;
        
        private long severityField;

        public FirewallRule() {
            this.enableField = true;
            this.ruleTypeField = "N";
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TriggerCondition TriggerCondition {
            get {
                return this.triggerConditionField;
            }
            set {
                this.triggerConditionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Action Action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
            }
        }
        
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("N")]
        public string RuleType {
            get {
                return this.ruleTypeField;
            }
            set {
                this.ruleTypeField = value;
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
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RefId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long Severity {
            get {
                return this.severityField;
            }
            set {
                this.severityField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TriggerCondition : Schema {
        
        private FwApplicationTrigger fwApplicationTriggerField;
        
        private FwHostTrigger fwHostTriggerField;
        
        private FwServiceTrigger fwServiceTriggerField;
        
        private FwNetworkInterfaceTrigger fwNetworkInterfaceTriggerField;
        
        private FwTimeTrigger fwTimeTriggerField;

        private FwScreenSaverTrigger fwScreenSaverTriggerField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwApplicationTrigger FwApplicationTrigger {
            get {
                return this.fwApplicationTriggerField;
            }
            set {
                this.fwApplicationTriggerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwHostTrigger FwHostTrigger {
            get {
                return this.fwHostTriggerField;
            }
            set {
                this.fwHostTriggerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwServiceTrigger FwServiceTrigger {
            get {
                return this.fwServiceTriggerField;
            }
            set {
                this.fwServiceTriggerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwNetworkInterfaceTrigger FwNetworkInterfaceTrigger {
            get {
                return this.fwNetworkInterfaceTriggerField;
            }
            set {
                this.fwNetworkInterfaceTriggerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwTimeTrigger FwTimeTrigger {
            get {
                return this.fwTimeTriggerField;
            }
            set {
                this.fwTimeTriggerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwScreenSaverTrigger FwScreenSaverTrigger {
            get {
                return this.fwScreenSaverTriggerField;
            }
            set {
                this.fwScreenSaverTriggerField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FwApplicationTrigger : Schema {
        
        private SoApplicationContainer soApplicationContainerField;
        
        private bool enableField;

        public FwApplicationTrigger() {
            this.enableField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SoApplicationContainer SoApplicationContainer {
            get {
                return this.soApplicationContainerField;
            }
            set {
                this.soApplicationContainerField = value;
            }
        }
        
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FwHostTrigger : Schema {
        
        private LocalHostTrigger localHostTriggerField;
        
        private RemoteHostTrigger remoteHostTriggerField;
        
        private SourceHostTrigger sourceHostTriggerField;
        
        private DestinationHostTrigger destinationHostTriggerField;
        
        private bool enableField;

        public FwHostTrigger() {
            this.enableField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LocalHostTrigger LocalHostTrigger {
            get {
                return this.localHostTriggerField;
            }
            set {
                this.localHostTriggerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RemoteHostTrigger RemoteHostTrigger {
            get {
                return this.remoteHostTriggerField;
            }
            set {
                this.remoteHostTriggerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SourceHostTrigger SourceHostTrigger {
            get {
                return this.sourceHostTriggerField;
            }
            set {
                this.sourceHostTriggerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DestinationHostTrigger DestinationHostTrigger {
            get {
                return this.destinationHostTriggerField;
            }
            set {
                this.destinationHostTriggerField = value;
            }
        }
        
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class LocalHostTrigger : Schema {
        
        private FwHostContainer[] fwHostContainerField;
        
        private ObjReference[] objReferenceField;
        
        private bool enableField;

        public LocalHostTrigger() {
            this.enableField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FwHostContainer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwHostContainer[] FwHostContainer {
            get {
                return this.fwHostContainerField;
            }
            set {
                this.fwHostContainerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ObjReference", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference[] ObjReference {
            get {
                return this.objReferenceField;
            }
            set {
                this.objReferenceField = value;
            }
        }
        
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RemoteHostTrigger : Schema {
        
        private FwHostContainer[] fwHostContainerField;
        
        private ObjReference[] objReferenceField;
        
        private bool enableField;

        public RemoteHostTrigger() {
            this.enableField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FwHostContainer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwHostContainer[] FwHostContainer {
            get {
                return this.fwHostContainerField;
            }
            set {
                this.fwHostContainerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ObjReference", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference[] ObjReference {
            get {
                return this.objReferenceField;
            }
            set {
                this.objReferenceField = value;
            }
        }
        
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SourceHostTrigger : Schema {
        
        private FwHostContainer[] fwHostContainerField;
        
        private ObjReference[] objReferenceField;
        
        private bool enableField;

        public SourceHostTrigger() {
            this.enableField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FwHostContainer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwHostContainer[] FwHostContainer {
            get {
                return this.fwHostContainerField;
            }
            set {
                this.fwHostContainerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ObjReference", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference[] ObjReference {
            get {
                return this.objReferenceField;
            }
            set {
                this.objReferenceField = value;
            }
        }
        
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DestinationHostTrigger : Schema {
        
        private FwHostContainer[] fwHostContainerField;
        
        private ObjReference[] objReferenceField;
        
        private bool enableField;

        public DestinationHostTrigger() {
            this.enableField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FwHostContainer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwHostContainer[] FwHostContainer {
            get {
                return this.fwHostContainerField;
            }
            set {
                this.fwHostContainerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ObjReference", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference[] ObjReference {
            get {
                return this.objReferenceField;
            }
            set {
                this.objReferenceField = value;
            }
        }
        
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FwServiceTrigger : Schema {
        
        private FwProtocolContainer[] fwProtocolContainerField;
        
        private ObjReference[] objReferenceField;
        
        private bool enableField;

        public FwServiceTrigger() {
            this.enableField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FwProtocolContainer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwProtocolContainer[] FwProtocolContainer {
            get {
                return this.fwProtocolContainerField;
            }
            set {
                this.fwProtocolContainerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ObjReference", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference[] ObjReference {
            get {
                return this.objReferenceField;
            }
            set {
                this.objReferenceField = value;
            }
        }
        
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
    }
}
