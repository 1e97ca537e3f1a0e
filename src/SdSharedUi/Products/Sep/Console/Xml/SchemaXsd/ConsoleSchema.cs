namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GuiNotification : Schema {
        
        private SecurityEventNotification securityEventNotificationField;
        
        private NotificationDisplayTime notificationDisplayTimeField;
        
        private bool enableField;
        
        private bool enableVisualNotificationField;
        
        private bool enableSoundNotificationField;
        
        private bool enableIconFlashingOnNotificationField;
        
        public GuiNotification() {
            this.enableField = true;
            this.enableVisualNotificationField = true;
            this.enableSoundNotificationField = true;
            this.enableIconFlashingOnNotificationField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SecurityEventNotification SecurityEventNotification {
            get {
                return this.securityEventNotificationField;
            }
            set {
                this.securityEventNotificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NotificationDisplayTime NotificationDisplayTime {
            get {
                return this.notificationDisplayTimeField;
            }
            set {
                this.notificationDisplayTimeField = value;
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
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableVisualNotification {
            get {
                return this.enableVisualNotificationField;
            }
            set {
                this.enableVisualNotificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableSoundNotification {
            get {
                return this.enableSoundNotificationField;
            }
            set {
                this.enableSoundNotificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnableIconFlashingOnNotification {
            get {
                return this.enableIconFlashingOnNotificationField;
            }
            set {
                this.enableIconFlashingOnNotificationField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GeneralGui : Schema {
        
        private GuiNotification guiNotificationField;
        
        private MasterSwitchButton masterSwitchButtonField;
        
        private bool enableField;
        
        private bool nTPAllowOnlyAdminField;
        
        private bool showTestButtonField;
        
        private bool showBacktraceButtonField;
        
        private bool hideSystemTrayIconField;
        
        private bool allowAllIpTrafficField;
        
        private bool clientAskBeforeAllowField;
        
        private bool enableApplicationDeviceControlField;
        
        private bool enableMetroNotificationField;
        public GeneralGui() {
            this.enableField = true;
            this.nTPAllowOnlyAdminField = true;
            this.showTestButtonField = true;
            this.showBacktraceButtonField = true;
            this.hideSystemTrayIconField = true;
            this.allowAllIpTrafficField = true;
            this.clientAskBeforeAllowField = true;
            this.enableApplicationDeviceControlField = true;
            this.enableMetroNotificationField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GuiNotification GuiNotification {
            get {
                return this.guiNotificationField;
            }
            set {
                this.guiNotificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MasterSwitchButton MasterSwitchButton {
            get {
                return this.masterSwitchButtonField;
            }
            set {
                this.masterSwitchButtonField = value;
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
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool NTPAllowOnlyAdmin {
            get {
                return this.nTPAllowOnlyAdminField;
            }
            set {
                this.nTPAllowOnlyAdminField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ShowTestButton {
            get {
                return this.showTestButtonField;
            }
            set {
                this.showTestButtonField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ShowBacktraceButton {
            get {
                return this.showBacktraceButtonField;
            }
            set {
                this.showBacktraceButtonField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool HideSystemTrayIcon {
            get {
                return this.hideSystemTrayIconField;
            }
            set {
                this.hideSystemTrayIconField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AllowAllIpTraffic {
            get {
                return this.allowAllIpTrafficField;
            }
            set {
                this.allowAllIpTrafficField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ClientAskBeforeAllow {
            get {
                return this.clientAskBeforeAllowField;
            }
            set {
                this.clientAskBeforeAllowField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableApplicationDeviceControl {
            get {
                return this.enableApplicationDeviceControlField;
            }
            set {
                this.enableApplicationDeviceControlField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableMetroNotification {
            get {
                return this.enableMetroNotificationField;
            }
            set {
                this.enableMetroNotificationField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UserInterface : Schema {
        
        private GeneralGui generalGuiField;
        
        private ArbitrationPolicy arbitrationPolicyField;
        
        private UserInterfaceMode modeField;
        public UserInterface() {
            this.modeField = UserInterfaceMode.SERVER_CTRL;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GeneralGui GeneralGui {
            get {
                return this.generalGuiField;
            }
            set {
                this.generalGuiField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ArbitrationPolicy ArbitrationPolicy {
            get {
                return this.arbitrationPolicyField;
            }
            set {
                this.arbitrationPolicyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(UserInterfaceMode.SERVER_CTRL)]
        public UserInterfaceMode Mode {
            get {
                return this.modeField;
            }
            set {
                this.modeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LogUpload : Schema {
        
        private bool enableField;
        
        private int maxUploadLogSizeField;
        
        private bool maxUploadLogSizeFieldSpecified;
        public LogUpload() {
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
        public int MaxUploadLogSize {
            get {
                return this.maxUploadLogSizeField;
            }
            set {
                this.maxUploadLogSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxUploadLogSizeSpecified {
            get {
                return this.maxUploadLogSizeFieldSpecified;
            }
            set {
                this.maxUploadLogSizeFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BehaviorLogSetting : Schema {
        
        private bool enableField;
        
        private int maxLogSizeField;
        
        private int maxLogDaysField;
        
        private int maxLogDamperIdleTimeField;
        
        private int maxLogDamperPeriodField;
        
        private bool uploadItField;
        
        public BehaviorLogSetting() {
            this.enableField = true;
            this.maxLogSizeField = 524288;
            this.maxLogDaysField = 65535;
            this.maxLogDamperIdleTimeField = 60;
            this.maxLogDamperPeriodField = 7200;
            this.uploadItField = false;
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
        [System.ComponentModel.DefaultValueAttribute(524288)]
        public int MaxLogSize {
            get {
                return this.maxLogSizeField;
            }
            set {
                this.maxLogSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(65535)]
        public int MaxLogDays {
            get {
                return this.maxLogDaysField;
            }
            set {
                this.maxLogDaysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(60)]
        public int MaxLogDamperIdleTime {
            get {
                return this.maxLogDamperIdleTimeField;
            }
            set {
                this.maxLogDamperIdleTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(7200)]
        public int MaxLogDamperPeriod {
            get {
                return this.maxLogDamperPeriodField;
            }
            set {
                this.maxLogDamperPeriodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool UploadIt {
            get {
                return this.uploadItField;
            }
            set {
                this.uploadItField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PacketLogSetting : Schema {
        
        private bool enableField;
        
        private int maxLogSizeField;
        
        private int maxLogDaysField;
        
        private int maxLogDamperIdleTimeField;
        
        private int maxLogDamperPeriodField;
        
        private bool uploadItField;
        
        public PacketLogSetting() {
            this.enableField = true;
            this.maxLogSizeField = 524288;
            this.maxLogDaysField = 65535;
            this.maxLogDamperIdleTimeField = 60;
            this.maxLogDamperPeriodField = 7200;
            this.uploadItField = false;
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
        [System.ComponentModel.DefaultValueAttribute(524288)]
        public int MaxLogSize {
            get {
                return this.maxLogSizeField;
            }
            set {
                this.maxLogSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(65535)]
        public int MaxLogDays {
            get {
                return this.maxLogDaysField;
            }
            set {
                this.maxLogDaysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(60)]
        public int MaxLogDamperIdleTime {
            get {
                return this.maxLogDamperIdleTimeField;
            }
            set {
                this.maxLogDamperIdleTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(7200)]
        public int MaxLogDamperPeriod {
            get {
                return this.maxLogDamperPeriodField;
            }
            set {
                this.maxLogDamperPeriodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool UploadIt {
            get {
                return this.uploadItField;
            }
            set {
                this.uploadItField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TrafficLogSetting : Schema {
        
        private bool enableField;
        
        private int maxLogSizeField;
        
        private int maxLogDaysField;
        
        private int maxLogDamperIdleTimeField;
        
        private int maxLogDamperPeriodField;
        
        private bool uploadItField;
        
        public TrafficLogSetting() {
            this.enableField = true;
            this.maxLogSizeField = 524288;
            this.maxLogDaysField = 65535;
            this.maxLogDamperIdleTimeField = 10;
            this.maxLogDamperPeriodField = 3600;
            this.uploadItField = false;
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
        [System.ComponentModel.DefaultValueAttribute(524288)]
        public int MaxLogSize {
            get {
                return this.maxLogSizeField;
            }
            set {
                this.maxLogSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(65535)]
        public int MaxLogDays {
            get {
                return this.maxLogDaysField;
            }
            set {
                this.maxLogDaysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(10)]
        public int MaxLogDamperIdleTime {
            get {
                return this.maxLogDamperIdleTimeField;
            }
            set {
                this.maxLogDamperIdleTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(3600)]
        public int MaxLogDamperPeriod {
            get {
                return this.maxLogDamperPeriodField;
            }
            set {
                this.maxLogDamperPeriodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool UploadIt {
            get {
                return this.uploadItField;
            }
            set {
                this.uploadItField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SecurityLogSetting : Schema {
        
        private bool enableField;
        
        private int maxLogSizeField;
        
        private int maxLogDaysField;
        
        private int maxLogDamperIdleTimeField;
        
        private int maxLogDamperPeriodField;
        
        private bool uploadItField;
        
        public SecurityLogSetting() {
            this.enableField = true;
            this.maxLogSizeField = 524288;
            this.maxLogDaysField = 65535;
            this.maxLogDamperIdleTimeField = 10;
            this.maxLogDamperPeriodField = 3600;
            this.uploadItField = false;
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
        [System.ComponentModel.DefaultValueAttribute(524288)]
        public int MaxLogSize {
            get {
                return this.maxLogSizeField;
            }
            set {
                this.maxLogSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(65535)]
        public int MaxLogDays {
            get {
                return this.maxLogDaysField;
            }
            set {
                this.maxLogDaysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(10)]
        public int MaxLogDamperIdleTime {
            get {
                return this.maxLogDamperIdleTimeField;
            }
            set {
                this.maxLogDamperIdleTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(3600)]
        public int MaxLogDamperPeriod {
            get {
                return this.maxLogDamperPeriodField;
            }
            set {
                this.maxLogDamperPeriodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool UploadIt {
            get {
                return this.uploadItField;
            }
            set {
                this.uploadItField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SystemLogSetting : Schema {
        
        private bool enableField;
        
        private int maxLogSizeField;
        
        private int maxLogDaysField;
        
        private int maxLogDamperIdleTimeField;
        
        private int maxLogDamperPeriodField;
        
        private bool uploadItField;
        
        public SystemLogSetting() {
            this.enableField = true;
            this.maxLogSizeField = 524288;
            this.maxLogDaysField = 65535;
            this.maxLogDamperIdleTimeField = 60;
            this.maxLogDamperPeriodField = 7200;
            this.uploadItField = false;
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
        [System.ComponentModel.DefaultValueAttribute(524288)]
        public int MaxLogSize {
            get {
                return this.maxLogSizeField;
            }
            set {
                this.maxLogSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(65535)]
        public int MaxLogDays {
            get {
                return this.maxLogDaysField;
            }
            set {
                this.maxLogDaysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(60)]
        public int MaxLogDamperIdleTime {
            get {
                return this.maxLogDamperIdleTimeField;
            }
            set {
                this.maxLogDamperIdleTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(7200)]
        public int MaxLogDamperPeriod {
            get {
                return this.maxLogDamperPeriodField;
            }
            set {
                this.maxLogDamperPeriodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool UploadIt {
            get {
                return this.uploadItField;
            }
            set {
                this.uploadItField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Log : Schema {
        
        private SystemLogSetting systemLogSettingField;
        
        private SecurityLogSetting securityLogSettingField;
        
        private TrafficLogSetting trafficLogSettingField;
        
        private PacketLogSetting packetLogSettingField;
        
        private BehaviorLogSetting behaviorLogSettingField;
        
        private LogUpload logUploadField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SystemLogSetting SystemLogSetting {
            get {
                return this.systemLogSettingField;
            }
            set {
                this.systemLogSettingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SecurityLogSetting SecurityLogSetting {
            get {
                return this.securityLogSettingField;
            }
            set {
                this.securityLogSettingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TrafficLogSetting TrafficLogSetting {
            get {
                return this.trafficLogSettingField;
            }
            set {
                this.trafficLogSettingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PacketLogSetting PacketLogSetting {
            get {
                return this.packetLogSettingField;
            }
            set {
                this.packetLogSettingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BehaviorLogSetting BehaviorLogSetting {
            get {
                return this.behaviorLogSettingField;
            }
            set {
                this.behaviorLogSettingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LogUpload LogUpload {
            get {
                return this.logUploadField;
            }
            set {
                this.logUploadField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class NAPEnforcer : Schema {
        
        private bool enableField;
        public NAPEnforcer() {
            this.enableField = false;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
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
    public class EapAuthentication : Schema {
        
        private bool enableField;
        
        private bool enableTransparentModeField;
        
        private bool enableSupplicantField;
        
        private bool enableNPWaitTimeoutModeField;
        
        private int nPWaitTimeoutField;
        public EapAuthentication() {
            this.enableField = true;
            this.enableSupplicantField = false;
            this.enableNPWaitTimeoutModeField = true;
            this.nPWaitTimeoutField = 3;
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
        public bool EnableTransparentMode {
            get {
                return this.enableTransparentModeField;
            }
            set {
                this.enableTransparentModeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnableSupplicant {
            get {
                return this.enableSupplicantField;
            }
            set {
                this.enableSupplicantField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableNPWaitTimeoutMode {
            get {
                return this.enableNPWaitTimeoutModeField;
            }
            set {
                this.enableNPWaitTimeoutModeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(3)]
        public int NPWaitTimeout {
            get {
                return this.nPWaitTimeoutField;
            }
            set {
                this.nPWaitTimeoutField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EnforcerNotification : Schema {
        
        private bool enableField;
        
        private string additionalTextField;
        public EnforcerNotification() {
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
    public class EnforcerClient : Schema {
        
        private EnforcerNotification enforcerNotificationField;
        
        private EapAuthentication eapAuthenticationField;
        
        private NAPEnforcer nAPEnforcerField;
        
        private bool useAlternateCommunicationMethodWithEnforcerField;
        
        private bool enableField;
        
        private bool enableNetworkAccessControlField;
        
        public EnforcerClient() {
            this.useAlternateCommunicationMethodWithEnforcerField = false;
            this.enableField = true;
            this.enableNetworkAccessControlField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EnforcerNotification EnforcerNotification {
            get {
                return this.enforcerNotificationField;
            }
            set {
                this.enforcerNotificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EapAuthentication EapAuthentication {
            get {
                return this.eapAuthenticationField;
            }
            set {
                this.eapAuthenticationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NAPEnforcer NAPEnforcer {
            get {
                return this.nAPEnforcerField;
            }
            set {
                this.nAPEnforcerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool UseAlternateCommunicationMethodWithEnforcer {
            get {
                return this.useAlternateCommunicationMethodWithEnforcerField;
            }
            set {
                this.useAlternateCommunicationMethodWithEnforcerField = value;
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
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnableNetworkAccessControl {
            get {
                return this.enableNetworkAccessControlField;
            }
            set {
                this.enableNetworkAccessControlField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ContentMinimumAge : Schema {
        
        private string monikerField;
        
        private string minimumAgeDaysField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Moniker {
            get {
                return this.monikerField;
            }
            set {
                this.monikerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MinimumAgeDays {
            get {
                return this.minimumAgeDaysField;
            }
            set {
                this.minimumAgeDaysField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AmlLowBandwidth : Schema {
        
        private ContentMinimumAge[] contentMinimumAgeField;
        
        private bool enableLowBandwidthField;
        
        private bool enableLowConnectivityField;
        
        private bool enableLowConnectivityClientField;
        
        private int networkWeeklyBandwidthLimitKbField;
        public AmlLowBandwidth() {
            this.enableLowBandwidthField = false;
            this.enableLowConnectivityField = false;
            this.enableLowConnectivityClientField = false;
            this.networkWeeklyBandwidthLimitKbField = 0;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ContentMinimumAge", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ContentMinimumAge[] ContentMinimumAge {
            get {
                return this.contentMinimumAgeField;
            }
            set {
                this.contentMinimumAgeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnableLowBandwidth {
            get {
                return this.enableLowBandwidthField;
            }
            set {
                this.enableLowBandwidthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnableLowConnectivity {
            get {
                return this.enableLowConnectivityField;
            }
            set {
                this.enableLowConnectivityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnableLowConnectivityClient {
            get {
                return this.enableLowConnectivityClientField;
            }
            set {
                this.enableLowConnectivityClientField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int NetworkWeeklyBandwidthLimitKb {
            get {
                return this.networkWeeklyBandwidthLimitKbField;
            }
            set {
                this.networkWeeklyBandwidthLimitKbField = value;
            }
        }
    }
}
