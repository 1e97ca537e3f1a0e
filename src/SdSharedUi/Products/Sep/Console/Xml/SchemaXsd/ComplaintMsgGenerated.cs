namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SafeProcessExclusionList : Schema {
        
        private SafeProcessName[] safeProcessNameField;
        
        [System.Xml.Serialization.XmlElementAttribute("SafeProcessName", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SafeProcessName[] SafeProcessName {
            get {
                return this.safeProcessNameField;
            }
            set {
                this.safeProcessNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SafeProcessName : Schema {
        
        private string fileNameField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VirusLikeActivityOptions : Schema {
        
        private VirusLikeActivityOptionsLowLevelFormatOfHardDiskAction lowLevelFormatOfHardDiskActionField;
        
        private VirusLikeActivityOptionsWriteToHardDiskBootRecordsAction writeToHardDiskBootRecordsActionField;
        
        private VirusLikeActivityOptionsWriteToFloppyDiskBootRecordsAction writeToFloppyDiskBootRecordsActionField;
        
        private bool lockLowLevelFormatOfHardDiskActionField;
        
        private bool lockWriteToHardDiskBootRecordsActionField;
        
        private bool lockWriteToFloppyDiskBootRecordsActionField;
        
        public VirusLikeActivityOptions() {
            this.lowLevelFormatOfHardDiskActionField = VirusLikeActivityOptionsLowLevelFormatOfHardDiskAction.PROMPT;
            this.writeToHardDiskBootRecordsActionField = VirusLikeActivityOptionsWriteToHardDiskBootRecordsAction.PROMPT;
            this.writeToFloppyDiskBootRecordsActionField = VirusLikeActivityOptionsWriteToFloppyDiskBootRecordsAction.PROMPT;
            this.lockLowLevelFormatOfHardDiskActionField = false;
            this.lockWriteToHardDiskBootRecordsActionField = false;
            this.lockWriteToFloppyDiskBootRecordsActionField = false;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(VirusLikeActivityOptionsLowLevelFormatOfHardDiskAction.PROMPT)]
        public VirusLikeActivityOptionsLowLevelFormatOfHardDiskAction LowLevelFormatOfHardDiskAction {
            get {
                return this.lowLevelFormatOfHardDiskActionField;
            }
            set {
                this.lowLevelFormatOfHardDiskActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(VirusLikeActivityOptionsWriteToHardDiskBootRecordsAction.PROMPT)]
        public VirusLikeActivityOptionsWriteToHardDiskBootRecordsAction WriteToHardDiskBootRecordsAction {
            get {
                return this.writeToHardDiskBootRecordsActionField;
            }
            set {
                this.writeToHardDiskBootRecordsActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(VirusLikeActivityOptionsWriteToFloppyDiskBootRecordsAction.PROMPT)]
        public VirusLikeActivityOptionsWriteToFloppyDiskBootRecordsAction WriteToFloppyDiskBootRecordsAction {
            get {
                return this.writeToFloppyDiskBootRecordsActionField;
            }
            set {
                this.writeToFloppyDiskBootRecordsActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockLowLevelFormatOfHardDiskAction {
            get {
                return this.lockLowLevelFormatOfHardDiskActionField;
            }
            set {
                this.lockLowLevelFormatOfHardDiskActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockWriteToHardDiskBootRecordsAction {
            get {
                return this.lockWriteToHardDiskBootRecordsActionField;
            }
            set {
                this.lockWriteToHardDiskBootRecordsActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockWriteToFloppyDiskBootRecordsAction {
            get {
                return this.lockWriteToFloppyDiskBootRecordsActionField;
            }
            set {
                this.lockWriteToFloppyDiskBootRecordsActionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DriveTypes : Schema {
        
        private FloppySettings floppySettingsField;
        
        private NetworkSettings networkSettingsField;
        
        private bool enableCDRomField;
        
        private bool enableFloppyDriveField;
        
        private bool enableNetworkDriveField;
        
        private bool onlyWhenFilesExecutedField;
        
        private bool lockEnableCDRomField;
        
        private bool lockEnableFloppyDriveField;
        
        private bool lockEnableNetworkDriveField;
        
        public DriveTypes() {
            this.enableCDRomField = true;
            this.enableFloppyDriveField = true;
            this.enableNetworkDriveField = true;
            this.onlyWhenFilesExecutedField = true;
            this.lockEnableCDRomField = false;
            this.lockEnableFloppyDriveField = false;
            this.lockEnableNetworkDriveField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FloppySettings FloppySettings {
            get {
                return this.floppySettingsField;
            }
            set {
                this.floppySettingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NetworkSettings NetworkSettings {
            get {
                return this.networkSettingsField;
            }
            set {
                this.networkSettingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableCDRom {
            get {
                return this.enableCDRomField;
            }
            set {
                this.enableCDRomField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableFloppyDrive {
            get {
                return this.enableFloppyDriveField;
            }
            set {
                this.enableFloppyDriveField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableNetworkDrive {
            get {
                return this.enableNetworkDriveField;
            }
            set {
                this.enableNetworkDriveField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool OnlyWhenFilesExecuted {
            get {
                return this.onlyWhenFilesExecutedField;
            }
            set {
                this.onlyWhenFilesExecutedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableCDRom {
            get {
                return this.lockEnableCDRomField;
            }
            set {
                this.lockEnableCDRomField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableFloppyDrive {
            get {
                return this.lockEnableFloppyDriveField;
            }
            set {
                this.lockEnableFloppyDriveField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableNetworkDrive {
            get {
                return this.lockEnableNetworkDriveField;
            }
            set {
                this.lockEnableNetworkDriveField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FloppySettings : Schema {
        
        private bool checkForBootVirusField;
        
        private bool lockCheckForBootVirusField;
        
        private FloppySettingsActionForBootVirus actionForBootVirusField;
        
        public FloppySettings() {
            this.checkForBootVirusField = true;
            this.lockCheckForBootVirusField = false;
            this.actionForBootVirusField = FloppySettingsActionForBootVirus.CLEAN;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool CheckForBootVirus {
            get {
                return this.checkForBootVirusField;
            }
            set {
                this.checkForBootVirusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockCheckForBootVirus {
            get {
                return this.lockCheckForBootVirusField;
            }
            set {
                this.lockCheckForBootVirusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(FloppySettingsActionForBootVirus.CLEAN)]
        public FloppySettingsActionForBootVirus ActionForBootVirus {
            get {
                return this.actionForBootVirusField;
            }
            set {
                this.actionForBootVirusField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class NetworkSettings : Schema {
        
        private bool trustRemoteFilesField;
        
        private bool enableNetworkCacheField;
        
        private int cacheEntriesField;
        
        private int deleteCacheAfterSecondsField;
        
        public NetworkSettings() {
            this.trustRemoteFilesField = true;
            this.enableNetworkCacheField = false;
            this.cacheEntriesField = 30;
            this.deleteCacheAfterSecondsField = 600;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool TrustRemoteFiles {
            get {
                return this.trustRemoteFilesField;
            }
            set {
                this.trustRemoteFilesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnableNetworkCache {
            get {
                return this.enableNetworkCacheField;
            }
            set {
                this.enableNetworkCacheField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(30)]
        public int CacheEntries {
            get {
                return this.cacheEntriesField;
            }
            set {
                this.cacheEntriesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(600)]
        public int DeleteCacheAfterSeconds {
            get {
                return this.deleteCacheAfterSecondsField;
            }
            set {
                this.deleteCacheAfterSecondsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ApFileNotifications : Schema {
        
        private NotificationMessage notificationMessageField;
        
        private bool displayNotificationField;
        
        private bool displayApResultsField;
        
        private bool lockDisplayNotificationField;
        
        private bool lockDisplayApResultsField;
        
        public ApFileNotifications() {
            this.displayNotificationField = true;
            this.displayApResultsField = true;
            this.lockDisplayNotificationField = false;
            this.lockDisplayApResultsField = false;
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
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DisplayApResults {
            get {
                return this.displayApResultsField;
            }
            set {
                this.displayApResultsField = value;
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
        public bool LockDisplayApResults {
            get {
                return this.lockDisplayApResultsField;
            }
            set {
                this.lockDisplayApResultsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ApFileAdvancedOptions : Schema {
        
        private FileCache fileCacheField;
        
        private RiskTracer riskTracerField;
        
        private ApFileAdvancedOptionsWhenToLoadAp whenToLoadApField;
        
        private ApFileAdvancedOptionsWhenToReloadAp whenToReloadApField;
        
        private bool checkFloppyWhenOSDownField;
        
        private bool enableApAutomaticallyField;
        
        private int enableApAfterMinutesField;
        
        private bool lockWhenToLoadApField;
        
        private bool lockWhenToReloadApField;
        
        private bool lockCheckFloppyWhenOSDownField;
        
        private bool lockEnableApAutomaticallyField;
        
        public ApFileAdvancedOptions() {
            this.checkFloppyWhenOSDownField = true;
            this.enableApAutomaticallyField = false;
            this.enableApAfterMinutesField = 30;
            this.lockWhenToLoadApField = false;
            this.lockWhenToReloadApField = false;
            this.lockCheckFloppyWhenOSDownField = false;
            this.lockEnableApAutomaticallyField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FileCache FileCache {
            get {
                return this.fileCacheField;
            }
            set {
                this.fileCacheField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RiskTracer RiskTracer {
            get {
                return this.riskTracerField;
            }
            set {
                this.riskTracerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ApFileAdvancedOptionsWhenToLoadAp WhenToLoadAp {
            get {
                return this.whenToLoadApField;
            }
            set {
                this.whenToLoadApField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ApFileAdvancedOptionsWhenToReloadAp WhenToReloadAp {
            get {
                return this.whenToReloadApField;
            }
            set {
                this.whenToReloadApField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool CheckFloppyWhenOSDown {
            get {
                return this.checkFloppyWhenOSDownField;
            }
            set {
                this.checkFloppyWhenOSDownField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnableApAutomatically {
            get {
                return this.enableApAutomaticallyField;
            }
            set {
                this.enableApAutomaticallyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(30)]
        public int EnableApAfterMinutes {
            get {
                return this.enableApAfterMinutesField;
            }
            set {
                this.enableApAfterMinutesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockWhenToLoadAp {
            get {
                return this.lockWhenToLoadApField;
            }
            set {
                this.lockWhenToLoadApField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockWhenToReloadAp {
            get {
                return this.lockWhenToReloadApField;
            }
            set {
                this.lockWhenToReloadApField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockCheckFloppyWhenOSDown {
            get {
                return this.lockCheckFloppyWhenOSDownField;
            }
            set {
                this.lockCheckFloppyWhenOSDownField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableApAutomatically {
            get {
                return this.lockEnableApAutomaticallyField;
            }
            set {
                this.lockEnableApAutomaticallyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FileCache : Schema {
        
        private bool enableField;
        
        private bool lockEnableFileCacheField;
        
        private bool rescanOnDefReloadField;
        
        private bool useDefaultCacheSizeField;
        
        private long fileCacheEntriesField;
        
        private long fileCacheSizeField;
        
        public FileCache() {
            this.enableField = true;
            this.lockEnableFileCacheField = false;
            this.rescanOnDefReloadField = true;
            this.useDefaultCacheSizeField = true;
            this.fileCacheEntriesField = ((long)(30000));
            this.fileCacheSizeField = ((long)(0));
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
        public bool LockEnableFileCache {
            get {
                return this.lockEnableFileCacheField;
            }
            set {
                this.lockEnableFileCacheField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool RescanOnDefReload {
            get {
                return this.rescanOnDefReloadField;
            }
            set {
                this.rescanOnDefReloadField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool UseDefaultCacheSize {
            get {
                return this.useDefaultCacheSizeField;
            }
            set {
                this.useDefaultCacheSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(long), "30000")]
        public long FileCacheEntries {
            get {
                return this.fileCacheEntriesField;
            }
            set {
                this.fileCacheEntriesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(long), "0")]
        public long FileCacheSize {
            get {
                return this.fileCacheSizeField;
            }
            set {
                this.fileCacheSizeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RiskTracer : Schema {
        
        private bool enableField;
        
        private bool lockRiskTracerOptionsField;
        
        private bool resolveSourceIPAddrField;
        
        private bool pollForNetworkSessionField;
        
        private long pollNetworkEveryMilliSecField;
        
        private bool fWAutoBlockSourceIPAddrField;
        
        public RiskTracer() {
            this.enableField = true;
            this.lockRiskTracerOptionsField = false;
            this.resolveSourceIPAddrField = true;
            this.pollForNetworkSessionField = true;
            this.pollNetworkEveryMilliSecField = ((long)(1000));
            this.fWAutoBlockSourceIPAddrField = true;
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
        public bool LockRiskTracerOptions {
            get {
                return this.lockRiskTracerOptionsField;
            }
            set {
                this.lockRiskTracerOptionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ResolveSourceIPAddr {
            get {
                return this.resolveSourceIPAddrField;
            }
            set {
                this.resolveSourceIPAddrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PollForNetworkSession {
            get {
                return this.pollForNetworkSessionField;
            }
            set {
                this.pollForNetworkSessionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(long), "1000")]
        public long PollNetworkEveryMilliSec {
            get {
                return this.pollNetworkEveryMilliSecField;
            }
            set {
                this.pollNetworkEveryMilliSecField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool FWAutoBlockSourceIPAddr {
            get {
                return this.fWAutoBlockSourceIPAddrField;
            }
            set {
                this.fWAutoBlockSourceIPAddrField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ApScanOptions : Schema {
        
        private FileListingDetails fileListingDetailsField;
        
        private FolderListingDetails folderListingDetailsField;
        
        private ApScanOptionsWhereToScanFiles whereToScanFilesField;
        
        public ApScanOptions() {
            this.whereToScanFilesField = ApScanOptionsWhereToScanFiles.SCAN_EVERYWHERE;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FileListingDetails FileListingDetails {
            get {
                return this.fileListingDetailsField;
            }
            set {
                this.fileListingDetailsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FolderListingDetails FolderListingDetails {
            get {
                return this.folderListingDetailsField;
            }
            set {
                this.folderListingDetailsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ApScanOptionsWhereToScanFiles.SCAN_EVERYWHERE)]
        public ApScanOptionsWhereToScanFiles WhereToScanFiles {
            get {
                return this.whereToScanFilesField;
            }
            set {
                this.whereToScanFilesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FileListingDetails : Schema {
        
        private AbsolutePath[] absolutePathField;
        
        [System.Xml.Serialization.XmlElementAttribute("AbsolutePath", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AbsolutePath[] AbsolutePath {
            get {
                return this.absolutePathField;
            }
            set {
                this.absolutePathField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FolderListingDetails : Schema {
        
        private AbsolutePath[] absolutePathField;
        
        [System.Xml.Serialization.XmlElementAttribute("AbsolutePath", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AbsolutePath[] AbsolutePath {
            get {
                return this.absolutePathField;
            }
            set {
                this.absolutePathField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MountDiskScanOptions : Schema {
        
        private DiskTypes diskTypesField;
        
        private bool enabledField;
        
        private bool showProgressField;
        
        public MountDiskScanOptions() {
            this.enabledField = true;
            this.showProgressField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DiskTypes DiskTypes {
            get {
                return this.diskTypesField;
            }
            set {
                this.diskTypesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ShowProgress {
            get {
                return this.showProgressField;
            }
            set {
                this.showProgressField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DiskTypes : Schema {
        
        private bool allField;
        
        private bool audioVideoDiskField;
        
        private bool dataDiskField;
        
        private bool iPODField;
        
        private bool allOtherDisksField;
        
        public DiskTypes() {
            this.allField = false;
            this.audioVideoDiskField = false;
            this.dataDiskField = true;
            this.iPODField = true;
            this.allOtherDisksField = true;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool All {
            get {
                return this.allField;
            }
            set {
                this.allField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool AudioVideoDisk {
            get {
                return this.audioVideoDiskField;
            }
            set {
                this.audioVideoDiskField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DataDisk {
            get {
                return this.dataDiskField;
            }
            set {
                this.dataDiskField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool IPOD {
            get {
                return this.iPODField;
            }
            set {
                this.iPODField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AllOtherDisks {
            get {
                return this.allOtherDisksField;
            }
            set {
                this.allOtherDisksField = value;
            }
        }
    }
}
