namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class AdministratorState : TopLevelObject {
        
        private NotificationState notificationStateField;
        
        private string idField;
        
        private string ownerIdField;
        
        private AdministratorStateLockStatus lockStatusField;
        
        private bool lockStatusFieldSpecified;
        
        private AdministratorStateRandomPasswordStatus randomPasswordStatusField;
        
        private AdministratorStatePasswordStatus passwordStatusField;
        
        private string resetPasswordTransactionIDField;
        
        private long lockTimeField;
        
        private bool lockTimeFieldSpecified;
        
        private string lastLoginIpAddressField;
        
        private long lastLoginTimeField;
        
        private bool lastLoginTimeFieldSpecified;
        
        private string lastLoginDomainField;
        
        private long lastLogoffTimeField;
        
        private bool lastLogoffTimeFieldSpecified;
        
        private long lastCheckpointTimeField;
        
        private bool lastCheckpointTimeFieldSpecified;
        
        private AdministratorStateOnlineStatus onlineStatusField;
        
        private int failedLoginAttemptNumberField;
        
        private bool failedLoginAttemptNumberFieldSpecified;
        
        private int failedPasswordVerificationAttemptNumberField;
        
        private long lastPasswordChangeTimeField;
        
        private bool lastPasswordChangeTimeFieldSpecified;
        
        private long consoleUsageCountThickField;
        
        private bool consoleUsageCountThickFieldSpecified;
        
        private long consoleUsageCountPortal1Field;
        
        private bool consoleUsageCountPortal1FieldSpecified;
        
        private long consoleUsageCountPortal2Field;
        
        private bool consoleUsageCountPortal2FieldSpecified;
        
        private long consoleUsageCountSSOField;
        
        private bool consoleUsageCountSSOFieldSpecified;
        
        private long consoleUsageCountReportingField;
        
        private bool consoleUsageCountReportingFieldSpecified;
        
        private long consoleUsageCountElseField;
        
        private bool consoleUsageCountElseFieldSpecified;
        
        private long riskWindowStartTimeField;
        
        private bool riskWindowStartTimeFieldSpecified;
        
        private int lockDurationInMinutesField;
        
        private bool lockDurationInMinutesFieldSpecified;
        
        private int lockCountWithinRiskWindowField;
        
        private bool lockCountWithinRiskWindowFieldSpecified;
        
        private AdministratorStateNotifyLatestSepNews notifyLatestSepNewsField;
        
        public AdministratorState() {
            this.randomPasswordStatusField = AdministratorStateRandomPasswordStatus.INACTIVE;
            this.passwordStatusField = AdministratorStatePasswordStatus.ACTIVE;
            this.onlineStatusField = AdministratorStateOnlineStatus.OFFLINE;
            this.failedPasswordVerificationAttemptNumberField = 0;
            this.notifyLatestSepNewsField = AdministratorStateNotifyLatestSepNews.NOT_READ;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NotificationState NotificationState {
            get {
                return this.notificationStateField;
            }
            set {
                this.notificationStateField = value;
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
        public AdministratorStateLockStatus LockStatus {
            get {
                return this.lockStatusField;
            }
            set {
                this.lockStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LockStatusSpecified {
            get {
                return this.lockStatusFieldSpecified;
            }
            set {
                this.lockStatusFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(AdministratorStateRandomPasswordStatus.INACTIVE)]
        public AdministratorStateRandomPasswordStatus RandomPasswordStatus {
            get {
                return this.randomPasswordStatusField;
            }
            set {
                this.randomPasswordStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(AdministratorStatePasswordStatus.ACTIVE)]
        public AdministratorStatePasswordStatus PasswordStatus {
            get {
                return this.passwordStatusField;
            }
            set {
                this.passwordStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ResetPasswordTransactionID {
            get {
                return this.resetPasswordTransactionIDField;
            }
            set {
                this.resetPasswordTransactionIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long LockTime {
            get {
                return this.lockTimeField;
            }
            set {
                this.lockTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LockTimeSpecified {
            get {
                return this.lockTimeFieldSpecified;
            }
            set {
                this.lockTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LastLoginIpAddress {
            get {
                return this.lastLoginIpAddressField;
            }
            set {
                this.lastLoginIpAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long LastLoginTime {
            get {
                return this.lastLoginTimeField;
            }
            set {
                this.lastLoginTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LastLoginTimeSpecified {
            get {
                return this.lastLoginTimeFieldSpecified;
            }
            set {
                this.lastLoginTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LastLoginDomain {
            get {
                return this.lastLoginDomainField;
            }
            set {
                this.lastLoginDomainField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long LastLogoffTime {
            get {
                return this.lastLogoffTimeField;
            }
            set {
                this.lastLogoffTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LastLogoffTimeSpecified {
            get {
                return this.lastLogoffTimeFieldSpecified;
            }
            set {
                this.lastLogoffTimeFieldSpecified = value;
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
        [System.ComponentModel.DefaultValueAttribute(AdministratorStateOnlineStatus.OFFLINE)]
        public AdministratorStateOnlineStatus OnlineStatus {
            get {
                return this.onlineStatusField;
            }
            set {
                this.onlineStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int FailedLoginAttemptNumber {
            get {
                return this.failedLoginAttemptNumberField;
            }
            set {
                this.failedLoginAttemptNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FailedLoginAttemptNumberSpecified {
            get {
                return this.failedLoginAttemptNumberFieldSpecified;
            }
            set {
                this.failedLoginAttemptNumberFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int FailedPasswordVerificationAttemptNumber {
            get {
                return this.failedPasswordVerificationAttemptNumberField;
            }
            set {
                this.failedPasswordVerificationAttemptNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long LastPasswordChangeTime {
            get {
                return this.lastPasswordChangeTimeField;
            }
            set {
                this.lastPasswordChangeTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LastPasswordChangeTimeSpecified {
            get {
                return this.lastPasswordChangeTimeFieldSpecified;
            }
            set {
                this.lastPasswordChangeTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long ConsoleUsageCountThick {
            get {
                return this.consoleUsageCountThickField;
            }
            set {
                this.consoleUsageCountThickField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConsoleUsageCountThickSpecified {
            get {
                return this.consoleUsageCountThickFieldSpecified;
            }
            set {
                this.consoleUsageCountThickFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long ConsoleUsageCountPortal1 {
            get {
                return this.consoleUsageCountPortal1Field;
            }
            set {
                this.consoleUsageCountPortal1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConsoleUsageCountPortal1Specified {
            get {
                return this.consoleUsageCountPortal1FieldSpecified;
            }
            set {
                this.consoleUsageCountPortal1FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long ConsoleUsageCountPortal2 {
            get {
                return this.consoleUsageCountPortal2Field;
            }
            set {
                this.consoleUsageCountPortal2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConsoleUsageCountPortal2Specified {
            get {
                return this.consoleUsageCountPortal2FieldSpecified;
            }
            set {
                this.consoleUsageCountPortal2FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long ConsoleUsageCountSSO {
            get {
                return this.consoleUsageCountSSOField;
            }
            set {
                this.consoleUsageCountSSOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConsoleUsageCountSSOSpecified {
            get {
                return this.consoleUsageCountSSOFieldSpecified;
            }
            set {
                this.consoleUsageCountSSOFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long ConsoleUsageCountReporting {
            get {
                return this.consoleUsageCountReportingField;
            }
            set {
                this.consoleUsageCountReportingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConsoleUsageCountReportingSpecified {
            get {
                return this.consoleUsageCountReportingFieldSpecified;
            }
            set {
                this.consoleUsageCountReportingFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long ConsoleUsageCountElse {
            get {
                return this.consoleUsageCountElseField;
            }
            set {
                this.consoleUsageCountElseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConsoleUsageCountElseSpecified {
            get {
                return this.consoleUsageCountElseFieldSpecified;
            }
            set {
                this.consoleUsageCountElseFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long RiskWindowStartTime {
            get {
                return this.riskWindowStartTimeField;
            }
            set {
                this.riskWindowStartTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RiskWindowStartTimeSpecified {
            get {
                return this.riskWindowStartTimeFieldSpecified;
            }
            set {
                this.riskWindowStartTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LockDurationInMinutes {
            get {
                return this.lockDurationInMinutesField;
            }
            set {
                this.lockDurationInMinutesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LockDurationInMinutesSpecified {
            get {
                return this.lockDurationInMinutesFieldSpecified;
            }
            set {
                this.lockDurationInMinutesFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LockCountWithinRiskWindow {
            get {
                return this.lockCountWithinRiskWindowField;
            }
            set {
                this.lockCountWithinRiskWindowField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LockCountWithinRiskWindowSpecified {
            get {
                return this.lockCountWithinRiskWindowFieldSpecified;
            }
            set {
                this.lockCountWithinRiskWindowFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(AdministratorStateNotifyLatestSepNews.NOT_READ)]
        public AdministratorStateNotifyLatestSepNews NotifyLatestSepNews {
            get {
                return this.notifyLatestSepNewsField;
            }
            set {
                this.notifyLatestSepNewsField = value;
            }
        }
    }
}
