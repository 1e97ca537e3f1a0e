namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CleanupOptions : Schema {
        
        private bool autoPurgeRepairedFilesField;
        
        private int purgeRepairedFilesAfterField;
        
        private bool enablePurgeRepairedFilesSizeField;
        
        private int purgeRepairedFilesSizeField;
        
        private bool autoPurgeBackupFilesField;
        
        private int purgeBackupFilesAfterField;
        
        private bool enablePurgeBackupFilesSizeField;
        
        private int purgeBackupFilesSizeField;
        
        private bool autoPurgeQuarantinedFilesField;
        
        private int purgeQuarantinedFilesAfterField;
        
        private bool enablePurgeQuarantinedFilesSizeField;
        
        private int purgeQuarantinedFilesSizeField;
        
        public CleanupOptions() {
            this.autoPurgeRepairedFilesField = true;
            this.purgeRepairedFilesAfterField = 30;
            this.enablePurgeRepairedFilesSizeField = false;
            this.purgeRepairedFilesSizeField = 50;
            this.autoPurgeBackupFilesField = true;
            this.purgeBackupFilesAfterField = 30;
            this.enablePurgeBackupFilesSizeField = false;
            this.purgeBackupFilesSizeField = 50;
            this.autoPurgeQuarantinedFilesField = true;
            this.purgeQuarantinedFilesAfterField = 30;
            this.enablePurgeQuarantinedFilesSizeField = false;
            this.purgeQuarantinedFilesSizeField = 50;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AutoPurgeRepairedFiles {
            get {
                return this.autoPurgeRepairedFilesField;
            }
            set {
                this.autoPurgeRepairedFilesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(30)]
        public int PurgeRepairedFilesAfter {
            get {
                return this.purgeRepairedFilesAfterField;
            }
            set {
                this.purgeRepairedFilesAfterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnablePurgeRepairedFilesSize {
            get {
                return this.enablePurgeRepairedFilesSizeField;
            }
            set {
                this.enablePurgeRepairedFilesSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50)]
        public int PurgeRepairedFilesSize {
            get {
                return this.purgeRepairedFilesSizeField;
            }
            set {
                this.purgeRepairedFilesSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AutoPurgeBackupFiles {
            get {
                return this.autoPurgeBackupFilesField;
            }
            set {
                this.autoPurgeBackupFilesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(30)]
        public int PurgeBackupFilesAfter {
            get {
                return this.purgeBackupFilesAfterField;
            }
            set {
                this.purgeBackupFilesAfterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnablePurgeBackupFilesSize {
            get {
                return this.enablePurgeBackupFilesSizeField;
            }
            set {
                this.enablePurgeBackupFilesSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50)]
        public int PurgeBackupFilesSize {
            get {
                return this.purgeBackupFilesSizeField;
            }
            set {
                this.purgeBackupFilesSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AutoPurgeQuarantinedFiles {
            get {
                return this.autoPurgeQuarantinedFilesField;
            }
            set {
                this.autoPurgeQuarantinedFilesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(30)]
        public int PurgeQuarantinedFilesAfter {
            get {
                return this.purgeQuarantinedFilesAfterField;
            }
            set {
                this.purgeQuarantinedFilesAfterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnablePurgeQuarantinedFilesSize {
            get {
                return this.enablePurgeQuarantinedFilesSizeField;
            }
            set {
                this.enablePurgeQuarantinedFilesSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(50)]
        public int PurgeQuarantinedFilesSize {
            get {
                return this.purgeQuarantinedFilesSizeField;
            }
            set {
                this.purgeQuarantinedFilesSizeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AvQuarantine : Schema {
        
        private CleanupOptions cleanupOptionsField;
        
        private AvQuarantineNewVirusDefArriveAction newVirusDefArriveActionField;
        
        private bool useDefaultDirectoryField;
        
        private string quarantineDirectoryField;
        
        public AvQuarantine() {
            this.newVirusDefArriveActionField = AvQuarantineNewVirusDefArriveAction.REPAIR_AND_RESTORE;
            this.useDefaultDirectoryField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CleanupOptions CleanupOptions {
            get {
                return this.cleanupOptionsField;
            }
            set {
                this.cleanupOptionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(AvQuarantineNewVirusDefArriveAction.REPAIR_AND_RESTORE)]
        public AvQuarantineNewVirusDefArriveAction NewVirusDefArriveAction {
            get {
                return this.newVirusDefArriveActionField;
            }
            set {
                this.newVirusDefArriveActionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool UseDefaultDirectory {
            get {
                return this.useDefaultDirectoryField;
            }
            set {
                this.useDefaultDirectoryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string QuarantineDirectory {
            get {
                return this.quarantineDirectoryField;
            }
            set {
                this.quarantineDirectoryField = value;
            }
        }
    }
}
