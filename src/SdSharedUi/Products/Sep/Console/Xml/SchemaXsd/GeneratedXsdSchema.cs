namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System.Xml.Serialization;
    using System.ComponentModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ApWebMailAdvancedOptions : Schema
    {
        
        private WebMailHeuristics webMailHeuristicsField;
        
        private int pop3PortField;
        
        private int smtpPortField;
        
        private bool allowEncryptedPop3ConnectionsField;
        
        private bool allowEncryptedSMTPConnectionsField;
        
        private bool lockMailServerPortsField;
        
        private bool lockAllowEncryptedPop3ConnectionsField;
        
        private bool lockAllowEncryptedSMTPConnectionsField;
        
        public ApWebMailAdvancedOptions()
        {
            this.pop3PortField = 110;
            this.smtpPortField = 25;
            this.allowEncryptedPop3ConnectionsField = true;
            this.allowEncryptedSMTPConnectionsField = true;
            this.lockMailServerPortsField = false;
            this.lockAllowEncryptedPop3ConnectionsField = false;
            this.lockAllowEncryptedSMTPConnectionsField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public WebMailHeuristics WebMailHeuristics
        {
            get
            {
                return this.webMailHeuristicsField;
            }
            set
            {
                this.webMailHeuristicsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(110)]
        public int Pop3Port
        {
            get
            {
                return this.pop3PortField;
            }
            set
            {
                this.pop3PortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(25)]
        public int SmtpPort
        {
            get
            {
                return this.smtpPortField;
            }
            set
            {
                this.smtpPortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AllowEncryptedPop3Connections
        {
            get
            {
                return this.allowEncryptedPop3ConnectionsField;
            }
            set
            {
                this.allowEncryptedPop3ConnectionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AllowEncryptedSMTPConnections
        {
            get
            {
                return this.allowEncryptedSMTPConnectionsField;
            }
            set
            {
                this.allowEncryptedSMTPConnectionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockMailServerPorts
        {
            get
            {
                return this.lockMailServerPortsField;
            }
            set
            {
                this.lockMailServerPortsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockAllowEncryptedPop3Connections
        {
            get
            {
                return this.lockAllowEncryptedPop3ConnectionsField;
            }
            set
            {
                this.lockAllowEncryptedPop3ConnectionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockAllowEncryptedSMTPConnections
        {
            get
            {
                return this.lockAllowEncryptedSMTPConnectionsField;
            }
            set
            {
                this.lockAllowEncryptedSMTPConnectionsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class WebMailAp : Schema
    {
        
        private ApMailScanDetails apMailScanDetailsField;
        
        private ApActions apActionsField;
        
        private ApMailNotifications apMailNotificationsField;
        
        private ApWebMailAdvancedOptions apWebMailAdvancedOptionsField;
        
        private bool enableField;
        
        private bool lockEnableEmailApField;
        
        public WebMailAp()
        {
            this.enableField = true;
            this.lockEnableEmailApField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ApMailScanDetails ApMailScanDetails
        {
            get
            {
                return this.apMailScanDetailsField;
            }
            set
            {
                this.apMailScanDetailsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ApActions ApActions
        {
            get
            {
                return this.apActionsField;
            }
            set
            {
                this.apActionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ApMailNotifications ApMailNotifications
        {
            get
            {
                return this.apMailNotificationsField;
            }
            set
            {
                this.apMailNotificationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ApWebMailAdvancedOptions ApWebMailAdvancedOptions
        {
            get
            {
                return this.apWebMailAdvancedOptionsField;
            }
            set
            {
                this.apWebMailAdvancedOptionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Enable
        {
            get
            {
                return this.enableField;
            }
            set
            {
                this.enableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableEmailAp
        {
            get
            {
                return this.lockEnableEmailApField;
            }
            set
            {
                this.lockEnableEmailApField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AvAutoProtect : Schema {
        
        private AvFileAp avFileApField;
        
        private WebMailAp webMailApField;
        
        private LotusNotesAp lotusNotesApField;
        
        private MsftExchangeAp msftExchangeApField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AvFileAp AvFileAp {
            get {
                return this.avFileApField;
            }
            set {
                this.avFileApField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public WebMailAp WebMailAp {
            get {
                return this.webMailApField;
            }
            set {
                this.webMailApField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LotusNotesAp LotusNotesAp {
            get {
                return this.lotusNotesApField;
            }
            set {
                this.lotusNotesApField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MsftExchangeAp MsftExchangeAp {
            get {
                return this.msftExchangeApField;
            }
            set {
                this.msftExchangeApField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MacAvGeneral : Schema {
        
        private AvVirusDefOptions avVirusDefOptionsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AvVirusDefOptions AvVirusDefOptions {
            get {
                return this.avVirusDefOptionsField;
            }
            set {
                this.avVirusDefOptionsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AvVirusDefOptions : Schema {
        
        private PatternWarningMessage patternWarningMessageField;
        
        private MissingDefMessageToDisplay missingDefMessageToDisplayField;
        
        private bool displayOutdatedMessageField;
        
        private long warnAfterDaysField;
        
        private long warnAfterDaysLBField;
        
        private bool displayMissingDefMessageField;
        
        private long displayAttemptsField;
        
        public AvVirusDefOptions() {
            this.displayOutdatedMessageField = true;
            this.warnAfterDaysField = ((long)(90));
            this.warnAfterDaysLBField = ((long)(30));
            this.displayMissingDefMessageField = true;
            this.displayAttemptsField = ((long)(2));
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PatternWarningMessage PatternWarningMessage {
            get {
                return this.patternWarningMessageField;
            }
            set {
                this.patternWarningMessageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MissingDefMessageToDisplay MissingDefMessageToDisplay {
            get {
                return this.missingDefMessageToDisplayField;
            }
            set {
                this.missingDefMessageToDisplayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DisplayOutdatedMessage {
            get {
                return this.displayOutdatedMessageField;
            }
            set {
                this.displayOutdatedMessageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(long), "90")]
        public long WarnAfterDays {
            get {
                return this.warnAfterDaysField;
            }
            set {
                this.warnAfterDaysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(long), "30")]
        public long WarnAfterDaysLB {
            get {
                return this.warnAfterDaysLBField;
            }
            set {
                this.warnAfterDaysLBField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DisplayMissingDefMessage {
            get {
                return this.displayMissingDefMessageField;
            }
            set {
                this.displayMissingDefMessageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(long), "2")]
        public long DisplayAttempts {
            get {
                return this.displayAttemptsField;
            }
            set {
                this.displayAttemptsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ForwardedEvent : Schema {
        
        private long packageIDField;
        
        private long eventIDField;
        
        private ForwardedEventEventType eventTypeField;
        
        private bool forwardField;
        
        public ForwardedEvent() {
            this.eventTypeField = ForwardedEventEventType.SCAN_INFECTION;
            this.forwardField = false;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long PackageID {
            get {
                return this.packageIDField;
            }
            set {
                this.packageIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long EventID {
            get {
                return this.eventIDField;
            }
            set {
                this.eventIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ForwardedEventEventType.SCAN_INFECTION)]
        public ForwardedEventEventType EventType {
            get {
                return this.eventTypeField;
            }
            set {
                this.eventTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Forward {
            get {
                return this.forwardField;
            }
            set {
                this.forwardField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class LogHandling : Schema {
        
        private ForwardedEvent[] forwardedEventField;
        
        private int aggregationIntervalField;
        
        private int deleteAfterMinutesField;
        
        private bool lockDeleteAfterMinutesField;
        
        public LogHandling() {
            this.aggregationIntervalField = 300;
            this.deleteAfterMinutesField = 43200;
            this.lockDeleteAfterMinutesField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ForwardedEvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ForwardedEvent[] ForwardedEvent {
            get {
                return this.forwardedEventField;
            }
            set {
                this.forwardedEventField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(300)]
        public int AggregationInterval {
            get {
                return this.aggregationIntervalField;
            }
            set {
                this.aggregationIntervalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(43200)]
        public int DeleteAfterMinutes {
            get {
                return this.deleteAfterMinutesField;
            }
            set {
                this.deleteAfterMinutesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockDeleteAfterMinutes {
            get {
                return this.lockDeleteAfterMinutesField;
            }
            set {
                this.lockDeleteAfterMinutesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CommonImageExclusion : Schema {
        
        private bool enableCIEForAPScanField;
        
        private bool enableCIEForOtherScanField;
        
        public CommonImageExclusion() {
            this.enableCIEForAPScanField = false;
            this.enableCIEForOtherScanField = false;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnableCIEForAPScan {
            get {
                return this.enableCIEForAPScanField;
            }
            set {
                this.enableCIEForAPScanField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnableCIEForOtherScan {
            get {
                return this.enableCIEForOtherScanField;
            }
            set {
                this.enableCIEForOtherScanField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SharedInsightCache : Schema {
        
        private bool enabledField;
        
        private bool enabledvSICField;

        private bool selectedvSICField;

        private bool requireSSLField;

        private string hostNameField;
        
        private int portField;
        
        private string usernameField;
        
        private string passwordField;

        public SharedInsightCache() {
            this.enabledField = false;
            this.enabledvSICField = false;
            this.selectedvSICField = false;
            this.requireSSLField = false;
            this.hostNameField = "";
            this.portField = 9005;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnabledvSIC {
            get {
                return this.enabledvSICField;
            }
            set {
                this.enabledvSICField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool SelectedvSIC {
            get {
                return this.selectedvSICField;
            }
            set {
                this.selectedvSICField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool RequireSSL {
            get {
                return this.requireSSLField;
            }
            set {
                this.requireSSLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string HostName {
            get {
                return this.hostNameField;
            }
            set {
                this.hostNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(9005)]
        public int Port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GeneralInfo : Schema {
        
        private ScanLess scanLessField;
        
        private SharedInsightCache sharedInsightCacheField;
        
        private CommonImageExclusion commonImageExclusionField;
        
        private GeneralInfoDisableSecurityCenter disableSecurityCenterField;

        private GeneralInfoSecurityCenterAvAlert securityCenterAvAlertField;

        private int displayAfterDaysField;
        
        private int displayAfterDaysLBField;
        
        private bool lockHomepageAddressField;
        
        private string homepageAddressField;
        
        private bool lockUnloadServicesField;

        private bool useScanNetDrivePasswordField;

        private string netScanPasswordField;

        private string netScanPassword2Field;

        private bool lockNetScanPasswordField;
        
        private bool displayErrorPopupField;
        
        private bool displayDefaultSupportSiteField;
        
        private string customizedSupportSiteField;
        
        private string errorMessageField;
        
        public GeneralInfo() {
            this.disableSecurityCenterField = GeneralInfoDisableSecurityCenter.NEVER;
            this.securityCenterAvAlertField = GeneralInfoSecurityCenterAvAlert.NO_ACTION;
            this.displayAfterDaysField = 7;
            this.displayAfterDaysLBField = 30;
            this.lockHomepageAddressField = false;
            this.lockUnloadServicesField = false;
            this.useScanNetDrivePasswordField = false;
            this.netScanPasswordField = "NET_SCAN_PASSWORD_HASH_PLACEHOLDER";
            this.netScanPassword2Field = "NET_SCAN_PASSWORD2_HASH_PLACEHOLDER";
            this.lockNetScanPasswordField = false;
            this.displayErrorPopupField = false;
            this.displayDefaultSupportSiteField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ScanLess ScanLess {
            get {
                return this.scanLessField;
            }
            set {
                this.scanLessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SharedInsightCache SharedInsightCache {
            get {
                return this.sharedInsightCacheField;
            }
            set {
                this.sharedInsightCacheField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CommonImageExclusion CommonImageExclusion {
            get {
                return this.commonImageExclusionField;
            }
            set {
                this.commonImageExclusionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(GeneralInfoDisableSecurityCenter.NEVER)]
        public GeneralInfoDisableSecurityCenter DisableSecurityCenter {
            get {
                return this.disableSecurityCenterField;
            }
            set {
                this.disableSecurityCenterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(GeneralInfoSecurityCenterAvAlert.NO_ACTION)]
        public GeneralInfoSecurityCenterAvAlert SecurityCenterAvAlert {
            get {
                return this.securityCenterAvAlertField;
            }
            set {
                this.securityCenterAvAlertField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(7)]
        public int DisplayAfterDays {
            get {
                return this.displayAfterDaysField;
            }
            set {
                this.displayAfterDaysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(30)]
        public int DisplayAfterDaysLB {
            get {
                return this.displayAfterDaysLBField;
            }
            set {
                this.displayAfterDaysLBField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockHomepageAddress {
            get {
                return this.lockHomepageAddressField;
            }
            set {
                this.lockHomepageAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HomepageAddress {
            get {
                return this.homepageAddressField;
            }
            set {
                this.homepageAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockUnloadServices {
            get {
                return this.lockUnloadServicesField;
            }
            set {
                this.lockUnloadServicesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool UseScanNetDrivePassword {
            get {
                return this.useScanNetDrivePasswordField;
            }
            set {
                this.useScanNetDrivePasswordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("NET_SCAN_PASSWORD_HASH_PLACEHOLDER")]
        public string NetScanPassword {
            get {
                return this.netScanPasswordField;
            }
            set {
                this.netScanPasswordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("NET_SCAN_PASSWORD2_HASH_PLACEHOLDER")]
        public string NetScanPassword2 {
            get {
                return this.netScanPassword2Field;
            }
            set {
                this.netScanPassword2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockNetScanPassword {
            get {
                return this.lockNetScanPasswordField;
            }
            set {
                this.lockNetScanPasswordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool DisplayErrorPopup {
            get {
                return this.displayErrorPopupField;
            }
            set {
                this.displayErrorPopupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DisplayDefaultSupportSite {
            get {
                return this.displayDefaultSupportSiteField;
            }
            set {
                this.displayDefaultSupportSiteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CustomizedSupportSite {
            get {
                return this.customizedSupportSiteField;
            }
            set {
                this.customizedSupportSiteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ErrorMessage {
            get {
                return this.errorMessageField;
            }
            set {
                this.errorMessageField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AvGeneral : Schema {
        
        private GeneralInfo generalInfoField;
        
        private LogHandling logHandlingField;
        
        private AvVirusDefOptions avVirusDefOptionsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GeneralInfo GeneralInfo {
            get {
                return this.generalInfoField;
            }
            set {
                this.generalInfoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LogHandling LogHandling {
            get {
                return this.logHandlingField;
            }
            set {
                this.logHandlingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AvVirusDefOptions AvVirusDefOptions {
            get {
                return this.avVirusDefOptionsField;
            }
            set {
                this.avVirusDefOptionsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class LinuxAvGeneral : Schema {
        
        private AvGeneral avGeneralField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AvGeneral AvGeneral {
            get {
                return this.avGeneralField;
            }
            set {
                this.avGeneralField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EnforcerHealth : Schema {
        
        private EnforcerHealthHealthStatus healthStatusField;
        
        private string healthReasonsField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EnforcerHealthHealthStatus HealthStatus {
            get {
                return this.healthStatusField;
            }
            set {
                this.healthStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HealthReasons {
            get {
                return this.healthReasonsField;
            }
            set {
                this.healthReasonsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class InternalNicInfo : Schema {
        
        private IpAddress[] ipAddressField;
        
        private string nicDescriptionField;
        
        private string macAddressField;
        
        [System.Xml.Serialization.XmlElementAttribute("IpAddress", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IpAddress[] IpAddress {
            get {
                return this.ipAddressField;
            }
            set {
                this.ipAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NicDescription {
            get {
                return this.nicDescriptionField;
            }
            set {
                this.nicDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MacAddress {
            get {
                return this.macAddressField;
            }
            set {
                this.macAddressField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ExternalNicInfo : Schema {
        
        private IpAddress[] ipAddressField;
        
        private string nicDescriptionField;
        
        private string macAddressField;
        
        [System.Xml.Serialization.XmlElementAttribute("IpAddress", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IpAddress[] IpAddress {
            get {
                return this.ipAddressField;
            }
            set {
                this.ipAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NicDescription {
            get {
                return this.nicDescriptionField;
            }
            set {
                this.nicDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MacAddress {
            get {
                return this.macAddressField;
            }
            set {
                this.macAddressField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SqlQuery : Schema {
        
        private string nameField;
        
        private string descriptionField;
        
        private string refIdField;
        
        private string ownerField;
        
        private string cmdLineField;
        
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
        public string Owner {
            get {
                return this.ownerField;
            }
            set {
                this.ownerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CmdLine {
            get {
                return this.cmdLineField;
            }
            set {
                this.cmdLineField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RadiusServer : Schema {
        
        private string nameField;
        
        private string descriptionField;
        
        private string refIdField;
        
        private string radiusServerAddressField;
        
        private int authPortField;
        
        private int timeoutField;
        
        private int retryField;

        private string sharedSecretField;

        public RadiusServer() {
            this.authPortField = 1812;
            this.timeoutField = 3;
            this.retryField = 1;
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
        public string RadiusServerAddress {
            get {
                return this.radiusServerAddressField;
            }
            set {
                this.radiusServerAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(1812)]
        public int AuthPort {
            get {
                return this.authPortField;
            }
            set {
                this.authPortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(3)]
        public int Timeout {
            get {
                return this.timeoutField;
            }
            set {
                this.timeoutField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(1)]
        public int Retry {
            get {
                return this.retryField;
            }
            set {
                this.retryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SharedSecret {
            get {
                return this.sharedSecretField;
            }
            set {
                this.sharedSecretField = value;
            }
        }
    }
}
