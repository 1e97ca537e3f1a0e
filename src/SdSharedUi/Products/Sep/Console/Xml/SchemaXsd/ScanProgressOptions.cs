namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ScanProgressOptions : Schema {
        private PauseOptions pauseOptionsField;
        
        private ScanProgressOptionsProgressDisplayOption progressDisplayOptionField;
        
        private bool closeProgressWindowWhenDoneField;
        
        private bool allowUserStopScanField;
        
        private bool allowPauseOrDelayScanField;
        
        public ScanProgressOptions() {
            this.progressDisplayOptionField = ScanProgressOptionsProgressDisplayOption.DO_NOT_SHOW_PROGRESS;
            this.closeProgressWindowWhenDoneField = false;
            this.allowUserStopScanField = false;
            this.allowPauseOrDelayScanField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PauseOptions PauseOptions {
            get {
                return this.pauseOptionsField;
            }
            set {
                this.pauseOptionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ScanProgressOptionsProgressDisplayOption.DO_NOT_SHOW_PROGRESS)]
        public ScanProgressOptionsProgressDisplayOption ProgressDisplayOption {
            get {
                return this.progressDisplayOptionField;
            }
            set {
                this.progressDisplayOptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool CloseProgressWindowWhenDone {
            get {
                return this.closeProgressWindowWhenDoneField;
            }
            set {
                this.closeProgressWindowWhenDoneField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool AllowUserStopScan {
            get {
                return this.allowUserStopScanField;
            }
            set {
                this.allowUserStopScanField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AllowPauseOrDelayScan {
            get {
                return this.allowPauseOrDelayScanField;
            }
            set {
                this.allowPauseOrDelayScanField = value;
            }
        }
    }
}
