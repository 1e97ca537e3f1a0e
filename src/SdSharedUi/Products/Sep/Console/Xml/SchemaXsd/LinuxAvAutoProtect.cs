namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class LinuxAvAutoProtect : Schema {
        
        private AvFileAp avFileApField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AvFileAp AvFileAp {
            get {
                return this.avFileApField;
            }
            set {
                this.avFileApField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AvFileAp : Schema {
        
        private ApFileScanDetails apFileScanDetailsField;
        
        private ApActions apActionsField;
        
        private ApFileNotifications apFileNotificationsField;
        
        private ApFileAdvancedOptions apFileAdvancedOptionsField;
        
        private CompressedFiles compressedFilesField;
        
        private ApScanOptions apScanOptionsField;
        
        private MountDiskScanOptions mountDiskScanOptionsField;
        
        private DownloadAdvisorOptions downloadAdvisorOptionsField;
        
        private OptimizedMountScan optimizedMountScanField;
        
        private bool enableField;
        
        private bool lockEnableFileApField;
        
        public AvFileAp() {
            this.enableField = true;
            this.lockEnableFileApField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ApFileScanDetails ApFileScanDetails {
            get {
                return this.apFileScanDetailsField;
            }
            set {
                this.apFileScanDetailsField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ApFileNotifications ApFileNotifications {
            get {
                return this.apFileNotificationsField;
            }
            set {
                this.apFileNotificationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ApFileAdvancedOptions ApFileAdvancedOptions {
            get {
                return this.apFileAdvancedOptionsField;
            }
            set {
                this.apFileAdvancedOptionsField = value;
            }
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
        public ApScanOptions ApScanOptions {
            get {
                return this.apScanOptionsField;
            }
            set {
                this.apScanOptionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MountDiskScanOptions MountDiskScanOptions {
            get {
                return this.mountDiskScanOptionsField;
            }
            set {
                this.mountDiskScanOptionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DownloadAdvisorOptions DownloadAdvisorOptions {
            get {
                return this.downloadAdvisorOptionsField;
            }
            set {
                this.downloadAdvisorOptionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OptimizedMountScan OptimizedMountScan {
            get {
                return this.optimizedMountScanField;
            }
            set {
                this.optimizedMountScanField = value;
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
        public bool LockEnableFileAp {
            get {
                return this.lockEnableFileApField;
            }
            set {
                this.lockEnableFileApField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ApFileScanDetails : Schema {
        
        private FileTypes fileTypesField;
        
        private ApAdvancedScanSettings apAdvancedScanSettingsField;
        
        private DriveTypes driveTypesField;
        
        private ScanLess scanLessField;
        
        private bool scanSecurityRisksField;
        
        private bool blockSecurityRiskInstallField;
        
        private bool lockScanSecurityRisksField;
        
        private bool lockBlockSecurityRiskInstallField;
        
        public ApFileScanDetails() {
            this.scanSecurityRisksField = true;
            this.blockSecurityRiskInstallField = true;
            this.lockScanSecurityRisksField = false;
            this.lockBlockSecurityRiskInstallField = false;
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
        public ApAdvancedScanSettings ApAdvancedScanSettings {
            get {
                return this.apAdvancedScanSettingsField;
            }
            set {
                this.apAdvancedScanSettingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriveTypes DriveTypes {
            get {
                return this.driveTypesField;
            }
            set {
                this.driveTypesField = value;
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BlockSecurityRiskInstall {
            get {
                return this.blockSecurityRiskInstallField;
            }
            set {
                this.blockSecurityRiskInstallField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockScanSecurityRisks {
            get {
                return this.lockScanSecurityRisksField;
            }
            set {
                this.lockScanSecurityRisksField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockBlockSecurityRiskInstall {
            get {
                return this.lockBlockSecurityRiskInstallField;
            }
            set {
                this.lockBlockSecurityRiskInstallField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ApAdvancedScanSettings : Schema {
        
        private FileScanningOptions fileScanningOptionsField;
        
        private HeuristicsOptions heuristicsOptionsField;
        
        private VirusLikeActivityOptions virusLikeActivityOptionsField;
        
        private CompressedFiles compressedFilesField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FileScanningOptions FileScanningOptions {
            get {
                return this.fileScanningOptionsField;
            }
            set {
                this.fileScanningOptionsField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VirusLikeActivityOptions VirusLikeActivityOptions {
            get {
                return this.virusLikeActivityOptionsField;
            }
            set {
                this.virusLikeActivityOptionsField = value;
            }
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FileScanningOptions : Schema {
        
        private SafeProcessExclusionList safeProcessExclusionListField;
        
        private FileScanningOptionsWhenToScanFiles whenToScanFilesField;
        
        private bool scanFilesOpenedForBackupField;
        
        private bool lockWhenToScanFilesField;
        
        private bool lockScanFilesOpenedForBackupField;
        
        private bool forLeaveAloneDeleteInfectedOnCreateField;
        
        private bool forLeaveAloneDeleteInfectedOnCreateSRTField;
        
        private bool lockForLeaveAloneDeleteInfectedOnCreateField;
        
        private bool preserveFileTimesField;
        
        private bool lockPreserveFileTimesField;
        
        private bool enableSafeProcessExclusionField;
        
        private bool lockEnableSafeProcessExclusionField;
        
        private bool enableSafeProcessExclusionListField;
        
        private bool lockEnableSafeProcessExclusionListField;
        
        public FileScanningOptions() {
            this.scanFilesOpenedForBackupField = true;
            this.lockWhenToScanFilesField = false;
            this.lockScanFilesOpenedForBackupField = false;
            this.forLeaveAloneDeleteInfectedOnCreateField = false;
            this.forLeaveAloneDeleteInfectedOnCreateSRTField = false;
            this.lockForLeaveAloneDeleteInfectedOnCreateField = false;
            this.preserveFileTimesField = true;
            this.lockPreserveFileTimesField = false;
            this.enableSafeProcessExclusionField = true;
            this.lockEnableSafeProcessExclusionField = false;
            this.enableSafeProcessExclusionListField = false;
            this.lockEnableSafeProcessExclusionListField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SafeProcessExclusionList SafeProcessExclusionList {
            get {
                return this.safeProcessExclusionListField;
            }
            set {
                this.safeProcessExclusionListField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public FileScanningOptionsWhenToScanFiles WhenToScanFiles {
            get {
                return this.whenToScanFilesField;
            }
            set {
                this.whenToScanFilesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ScanFilesOpenedForBackup {
            get {
                return this.scanFilesOpenedForBackupField;
            }
            set {
                this.scanFilesOpenedForBackupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockWhenToScanFiles {
            get {
                return this.lockWhenToScanFilesField;
            }
            set {
                this.lockWhenToScanFilesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockScanFilesOpenedForBackup {
            get {
                return this.lockScanFilesOpenedForBackupField;
            }
            set {
                this.lockScanFilesOpenedForBackupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool ForLeaveAloneDeleteInfectedOnCreate {
            get {
                return this.forLeaveAloneDeleteInfectedOnCreateField;
            }
            set {
                this.forLeaveAloneDeleteInfectedOnCreateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool ForLeaveAloneDeleteInfectedOnCreateSRT {
            get {
                return this.forLeaveAloneDeleteInfectedOnCreateSRTField;
            }
            set {
                this.forLeaveAloneDeleteInfectedOnCreateSRTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockForLeaveAloneDeleteInfectedOnCreate {
            get {
                return this.lockForLeaveAloneDeleteInfectedOnCreateField;
            }
            set {
                this.lockForLeaveAloneDeleteInfectedOnCreateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PreserveFileTimes {
            get {
                return this.preserveFileTimesField;
            }
            set {
                this.preserveFileTimesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockPreserveFileTimes {
            get {
                return this.lockPreserveFileTimesField;
            }
            set {
                this.lockPreserveFileTimesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableSafeProcessExclusion {
            get {
                return this.enableSafeProcessExclusionField;
            }
            set {
                this.enableSafeProcessExclusionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableSafeProcessExclusion {
            get {
                return this.lockEnableSafeProcessExclusionField;
            }
            set {
                this.lockEnableSafeProcessExclusionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnableSafeProcessExclusionList {
            get {
                return this.enableSafeProcessExclusionListField;
            }
            set {
                this.enableSafeProcessExclusionListField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableSafeProcessExclusionList {
            get {
                return this.lockEnableSafeProcessExclusionListField;
            }
            set {
                this.lockEnableSafeProcessExclusionListField = value;
            }
        }
    }
}
