namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CompressedFiles : Schema {
        
        private bool scanInsideCompressedFilesField;
        
        private bool lockScanInsideCompressedFilesField;
        
        private int expandLevelsField;
        
        public CompressedFiles() {
            this.scanInsideCompressedFilesField = true;
            this.lockScanInsideCompressedFilesField = false;
            this.expandLevelsField = 3;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ScanInsideCompressedFiles {
            get {
                return this.scanInsideCompressedFilesField;
            }
            set {
                this.scanInsideCompressedFilesField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockScanInsideCompressedFiles {
            get {
                return this.lockScanInsideCompressedFilesField;
            }
            set {
                this.lockScanInsideCompressedFilesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(3)]
        public int ExpandLevels {
            get {
                return this.expandLevelsField;
            }
            set {
                this.expandLevelsField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Throttling : Schema {
        
        private long scanTuningField;
        
        public Throttling() {
            this.scanTuningField = ((long)(10));
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(((long)(10)))]
        public long ScanTuning {
            get {
                return this.scanTuningField;
            }
            set {
                this.scanTuningField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AdminDefinedScanDetails : Schema {
        
        private FileTypes fileTypesField;
        
        private AdvancedScanOptions advancedScanOptionsField;
        
        private string scanDirectoriesField;
        private bool checkMemoryField;
        
        private bool checkCommonInfectionLocationsField;
        
        private bool checkWellKnownProblemLocationsField;
        
        private bool scanSecurityRisksField;
        
        public AdminDefinedScanDetails() {
            this.checkMemoryField = true;
            this.checkCommonInfectionLocationsField = true;
            this.checkWellKnownProblemLocationsField = true;
            this.scanSecurityRisksField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FileTypes FileTypes {
            get {
                return this.fileTypesField;
            }
            set {
                this.fileTypesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AdvancedScanOptions AdvancedScanOptions {
            get {
                return this.advancedScanOptionsField;
            }
            set {
                this.advancedScanOptionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ScanDirectories {
            get {
                return this.scanDirectoriesField;
            }
            set {
                this.scanDirectoriesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool CheckMemory {
            get {
                return this.checkMemoryField;
            }
            set {
                this.checkMemoryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool CheckCommonInfectionLocations {
            get {
                return this.checkCommonInfectionLocationsField;
            }
            set {
                this.checkCommonInfectionLocationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool CheckWellKnownProblemLocations {
            get {
                return this.checkWellKnownProblemLocationsField;
            }
            set {
                this.checkWellKnownProblemLocationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ScanSecurityRisks {
            get {
                return this.scanSecurityRisksField;
            }
            set {
                this.scanSecurityRisksField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FileTypes : Schema {
        
        private Extension[] extensionField;
        
        private bool scanAllTypesField;
        
        private bool lockFileTypesField;
        
        private bool smartScanField;
        
        public FileTypes() {
            this.scanAllTypesField = true;
            this.lockFileTypesField = false;
            this.smartScanField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Extension", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Extension[] Extension {
            get {
                return this.extensionField;
            }
            set {
                this.extensionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ScanAllTypes {
            get {
                return this.scanAllTypesField;
            }
            set {
                this.scanAllTypesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockFileTypes {
            get {
                return this.lockFileTypesField;
            }
            set {
                this.lockFileTypesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool SmartScan {
            get {
                return this.smartScanField;
            }
            set {
                this.smartScanField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ElamDriverOptions : Schema {
        
        private bool enableElamDriverField;
        
        private bool lockEnableElamDriverField;
        
        private ElamDriverOptionsAlterElamDriverResult alterElamDriverResultField;
        
        public ElamDriverOptions() {
            this.enableElamDriverField = true;
            this.lockEnableElamDriverField = false;
            this.alterElamDriverResultField = ElamDriverOptionsAlterElamDriverResult.KNOWNBAD;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableElamDriver {
            get {
                return this.enableElamDriverField;
            }
            set {
                this.enableElamDriverField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableElamDriver {
            get {
                return this.lockEnableElamDriverField;
            }
            set {
                this.lockEnableElamDriverField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ElamDriverOptionsAlterElamDriverResult.KNOWNBAD)]
        public ElamDriverOptionsAlterElamDriverResult AlterElamDriverResult {
            get {
                return this.alterElamDriverResultField;
            }
            set {
                this.alterElamDriverResultField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CloudScan : Schema {
        
        private bool enabledCloudScanField;
        
        private CloudScanApplyModeEnabledCloudScan applyModeEnabledCloudScanField;
        
        private int cloudScanThresholdField;
        
        public CloudScan() {
            this.enabledCloudScanField = true;
            this.applyModeEnabledCloudScanField = CloudScanApplyModeEnabledCloudScan.ADMIN;
            this.cloudScanThresholdField = 500;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnabledCloudScan {
            get {
                return this.enabledCloudScanField;
            }
            set {
                this.enabledCloudScanField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(CloudScanApplyModeEnabledCloudScan.ADMIN)]
        public CloudScanApplyModeEnabledCloudScan ApplyModeEnabledCloudScan {
            get {
                return this.applyModeEnabledCloudScanField;
            }
            set {
                this.applyModeEnabledCloudScanField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(500)]
        public int CloudScanThreshold {
            get {
                return this.cloudScanThresholdField;
            }
            set {
                this.cloudScanThresholdField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SecurityTechnology : Schema {
        
        private CloudScan cloudScanField;
        
        private ScanLess scanLessField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CloudScan CloudScan {
            get {
                return this.cloudScanField;
            }
            set {
                this.cloudScanField = value;
            }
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
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ScanLess : Schema {
        
        private bool enabledScanLessField;
        
        private bool lockEnabledScanlessField;
        
        private ScanLessApplyModeEnabledScanless applyModeEnabledScanlessField;
        
        private ScanLessTrustedSign trustedSignField;
        
        public ScanLess() {
            this.enabledScanLessField = true;
            this.lockEnabledScanlessField = false;
            this.applyModeEnabledScanlessField = ScanLessApplyModeEnabledScanless.ADMIN;
            this.trustedSignField = ScanLessTrustedSign.ALVOVIO_TRUSTED_ONLY;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnabledScanLess {
            get {
                return this.enabledScanLessField;
            }
            set {
                this.enabledScanLessField = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnabledScanless {
            get {
                return this.lockEnabledScanlessField;
            }
            set {
                this.lockEnabledScanlessField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ScanLessApplyModeEnabledScanless.ADMIN)]
        public ScanLessApplyModeEnabledScanless ApplyModeEnabledScanless {
            get {
                return this.applyModeEnabledScanlessField;
            }
            set {
                this.applyModeEnabledScanlessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ScanLessTrustedSign.ALVOVIO_TRUSTED_ONLY)]
        public ScanLessTrustedSign TrustedSign {
            get {
                return this.trustedSignField;
            }
            set {
                this.trustedSignField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MacAdminDefinedScanDetails : Schema {
        
        private Throttling throttlingField;
        
        private MacAdminDefinedScanDetailsScanSelection scanSelectionField;
        
        private string scanDirectoriesField;
        
        private bool hardDrivesField;
        
        private bool removableDrivesField;
        
        private bool idleTimeScanField;
        
        public MacAdminDefinedScanDetails() {
            this.scanSelectionField = MacAdminDefinedScanDetailsScanSelection.DRIVES;
            this.hardDrivesField = true;
            this.removableDrivesField = true;
            this.idleTimeScanField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Throttling Throttling {
            get {
                return this.throttlingField;
            }
            set {
                this.throttlingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(MacAdminDefinedScanDetailsScanSelection.DRIVES)]
        public MacAdminDefinedScanDetailsScanSelection ScanSelection {
            get {
                return this.scanSelectionField;
            }
            set {
                this.scanSelectionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ScanDirectories {
            get {
                return this.scanDirectoriesField;
            }
            set {
                this.scanDirectoriesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool HardDrives {
            get {
                return this.hardDrivesField;
            }
            set {
                this.hardDrivesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool RemovableDrives {
            get {
                return this.removableDrivesField;
            }
            set {
                this.removableDrivesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool IdleTimeScan {
            get {
                return this.idleTimeScanField;
            }
            set {
                this.idleTimeScanField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MacScanNotification : Schema {
        
        private NotificationMessage notificationMessageField;
        
        private bool displayNotificationField;
        
        private bool lockDisplayNotificationField;
        
        private bool listPermissionsErrorsInNotificationField;
        
        private MacScanNotificationFilesToDisplayInNotification filesToDisplayInNotificationField;
        
        public MacScanNotification() {
            this.displayNotificationField = true;
            this.lockDisplayNotificationField = false;
            this.listPermissionsErrorsInNotificationField = false;
            this.filesToDisplayInNotificationField = MacScanNotificationFilesToDisplayInNotification.SHOW_ONLY_INFECTED_FILES;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NotificationMessage NotificationMessage {
            get {
                return this.notificationMessageField;
            }
            set {
                this.notificationMessageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DisplayNotification {
            get {
                return this.displayNotificationField;
            }
            set {
                this.displayNotificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockDisplayNotification {
            get {
                return this.lockDisplayNotificationField;
            }
            set {
                this.lockDisplayNotificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool ListPermissionsErrorsInNotification {
            get {
                return this.listPermissionsErrorsInNotificationField;
            }
            set {
                this.listPermissionsErrorsInNotificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(MacScanNotificationFilesToDisplayInNotification.SHOW_ONLY_INFECTED_FILES)]
        public MacScanNotificationFilesToDisplayInNotification FilesToDisplayInNotification {
            get {
                return this.filesToDisplayInNotificationField;
            }
            set {
                this.filesToDisplayInNotificationField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MacCommandScan : Schema {
        
        private ObjReference objReferenceField;
        
        private MacGeneralScanSettings macGeneralScanSettingsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference ObjReference {
            get {
                return this.objReferenceField;
            }
            set {
                this.objReferenceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MacGeneralScanSettings MacGeneralScanSettings {
            get {
                return this.macGeneralScanSettingsField;
            }
            set {
                this.macGeneralScanSettingsField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MacGeneralScanSettings : Schema {
        
        private CompressedFiles compressedFilesField;
        
        private ApActions apActionsField;
        
        private bool allowScanSnoozeField;
        
        private bool allowScanCancelField;
        
        private MacGeneralScanSettingsScanResultsDisplay scanResultsDisplayField;
        
        private bool autoRepairInfectedFilesField;
        
        private bool quarantineUnrepairableFilesField;
        
        public MacGeneralScanSettings() {
            this.allowScanSnoozeField = true;
            this.allowScanCancelField = false;
            this.scanResultsDisplayField = MacGeneralScanSettingsScanResultsDisplay.SHOW_ONLY_WHEN_INFECTED_FILES_FOUND;
            this.autoRepairInfectedFilesField = false;
            this.quarantineUnrepairableFilesField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CompressedFiles CompressedFiles {
            get {
                return this.compressedFilesField;
            }
            set {
                this.compressedFilesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ApActions ApActions {
            get {
                return this.apActionsField;
            }
            set {
                this.apActionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AllowScanSnooze {
            get {
                return this.allowScanSnoozeField;
            }
            set {
                this.allowScanSnoozeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool AllowScanCancel {
            get {
                return this.allowScanCancelField;
            }
            set {
                this.allowScanCancelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(MacGeneralScanSettingsScanResultsDisplay.SHOW_ONLY_WHEN_INFECTED_FILES_FOUND)]
        public MacGeneralScanSettingsScanResultsDisplay ScanResultsDisplay {
            get {
                return this.scanResultsDisplayField;
            }
            set {
                this.scanResultsDisplayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool AutoRepairInfectedFiles {
            get {
                return this.autoRepairInfectedFilesField;
            }
            set {
                this.autoRepairInfectedFilesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool QuarantineUnrepairableFiles {
            get {
                return this.quarantineUnrepairableFilesField;
            }
            set {
                this.quarantineUnrepairableFilesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ApActions : Schema {
        private SecurityRiskGroup[] securityRiskGroupField;
        
        private bool backUpFileBeforeRepairField;
        
        private bool terminateProcessesAutomaticallyField;
        
        private bool stopServicesAutomaticallyField;
        
        private bool lockBackUpFileBeforeRepairField;
        
        private bool lockTerminateProcessesAutomaticallyField;
        
        private bool lockStopServicesAutomaticallyField;

        private bool autoRepairInfectedFilesField;
        
        private bool quarantineUnrepairableFilesField;
        
        public ApActions() {
            this.backUpFileBeforeRepairField = true;
            this.terminateProcessesAutomaticallyField = false;
            this.stopServicesAutomaticallyField = false;
            this.lockBackUpFileBeforeRepairField = false;
            this.lockTerminateProcessesAutomaticallyField = false;
            this.lockStopServicesAutomaticallyField = false;
            this.autoRepairInfectedFilesField = false;
            this.quarantineUnrepairableFilesField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SecurityRiskGroup", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SecurityRiskGroup[] SecurityRiskGroup {
            get {
                return this.securityRiskGroupField;
            }
            set {
                this.securityRiskGroupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackUpFileBeforeRepair {
            get {
                return this.backUpFileBeforeRepairField;
            }
            set {
                this.backUpFileBeforeRepairField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool TerminateProcessesAutomatically {
            get {
                return this.terminateProcessesAutomaticallyField;
            }
            set {
                this.terminateProcessesAutomaticallyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool StopServicesAutomatically {
            get {
                return this.stopServicesAutomaticallyField;
            }
            set {
                this.stopServicesAutomaticallyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockBackUpFileBeforeRepair {
            get {
                return this.lockBackUpFileBeforeRepairField;
            }
            set {
                this.lockBackUpFileBeforeRepairField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockTerminateProcessesAutomatically {
            get {
                return this.lockTerminateProcessesAutomaticallyField;
            }
            set {
                this.lockTerminateProcessesAutomaticallyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockStopServicesAutomatically {
            get {
                return this.lockStopServicesAutomaticallyField;
            }
            set {
                this.lockStopServicesAutomaticallyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool AutoRepairInfectedFiles {
            get {
                return this.autoRepairInfectedFilesField;
            }
            set {
                this.autoRepairInfectedFilesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool QuarantineUnrepairableFiles {
            get {
                return this.quarantineUnrepairableFilesField;
            }
            set {
                this.quarantineUnrepairableFilesField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SecurityRiskGroup : Schema {
        
        private SecurityRiskItem[] securityRiskItemField;
        
        private ApAction apActionField;
        
        private string nameField;
        
        private string descriptionField;
        
        private string refIdField;
        
        [System.Xml.Serialization.XmlElementAttribute("SecurityRiskItem", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SecurityRiskItem[] SecurityRiskItem {
            get {
                return this.securityRiskItemField;
            }
            set {
                this.securityRiskItemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ApAction ApAction {
            get {
                return this.apActionField;
            }
            set {
                this.apActionField = value;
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
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SecurityRiskItem : Schema {
        
        private ApAction apActionField;
        
        private string nameField;
        
        private string descriptionField;
        
        private string refIdField;
        
        private bool overrideSecurityRiskActionField;
        
        private bool lockOverrideSecurityRiskActionField;
        
        public SecurityRiskItem() {
            this.overrideSecurityRiskActionField = false;
            this.lockOverrideSecurityRiskActionField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ApAction ApAction {
            get {
                return this.apActionField;
            }
            set {
                this.apActionField = value;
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
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool OverrideSecurityRiskAction {
            get {
                return this.overrideSecurityRiskActionField;
            }
            set {
                this.overrideSecurityRiskActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockOverrideSecurityRiskAction {
            get {
                return this.lockOverrideSecurityRiskActionField;
            }
            set {
                this.lockOverrideSecurityRiskActionField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ApAction : Schema {
        
        private ApActionFirstAction firstActionField;
        
        private ApActionSecondAction secondActionField;
        
        private bool lockFirstActionField;
        
        private bool lockSecondActionField;
        
        public ApAction() {
            this.lockFirstActionField = false;
            this.lockSecondActionField = false;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ApActionFirstAction FirstAction {
            get {
                return this.firstActionField;
            }
            set {
                this.firstActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ApActionSecondAction SecondAction {
            get {
                return this.secondActionField;
            }
            set {
                this.secondActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockFirstAction {
            get {
                return this.lockFirstActionField;
            }
            set {
                this.lockFirstActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockSecondAction {
            get {
                return this.lockSecondActionField;
            }
            set {
                this.lockSecondActionField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class MacAvScanPolicy : Schema {
        
        private ObjReference[] objReferenceField;
        
        private MacGeneralScanSettings macGeneralScanSettingsField;
        
        private MacCommandScan macCommandScanField;
        
        private MacScanNotification macScanNotificationField;
        
        [System.Xml.Serialization.XmlElementAttribute("ObjReference", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference[] ObjReference {
            get {
                return this.objReferenceField;
            }
            set {
                this.objReferenceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MacGeneralScanSettings MacGeneralScanSettings {
            get {
                return this.macGeneralScanSettingsField;
            }
            set {
                this.macGeneralScanSettingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MacCommandScan MacCommandScan {
            get {
                return this.macCommandScanField;
            }
            set {
                this.macCommandScanField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MacScanNotification MacScanNotification {
            get {
                return this.macScanNotificationField;
            }
            set {
                this.macScanNotificationField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AvScanPolicy : Schema {
        
        private ObjReference[] objReferenceField;
        
        private AvScanSettings avScanSettingsField;
        
        private CommandScan commandScanField;
        
        private HeuristicsOptions heuristicsOptionsField;
        
        [System.Xml.Serialization.XmlElementAttribute("ObjReference", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference[] ObjReference {
            get {
                return this.objReferenceField;
            }
            set {
                this.objReferenceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AvScanSettings AvScanSettings {
            get {
                return this.avScanSettingsField;
            }
            set {
                this.avScanSettingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CommandScan CommandScan {
            get {
                return this.commandScanField;
            }
            set {
                this.commandScanField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HeuristicsOptions HeuristicsOptions {
            get {
                return this.heuristicsOptionsField;
            }
            set {
                this.heuristicsOptionsField = value;
            }
        }
    }
}
