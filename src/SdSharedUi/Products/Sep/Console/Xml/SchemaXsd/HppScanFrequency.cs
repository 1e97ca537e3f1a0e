namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HppScanFrequency : Schema {
        
        private bool useDefaultScanFrequencyField;
        
        private bool scanNewProcessesField;
        
        private int incrementalScanIntervalField;
        
        private bool lockUseDefaultScanFrequencyField;
        
        private bool lockScanNewProcessesField;
        
        private bool lockIncrementalScanIntervalField;
        
        public HppScanFrequency() {
            this.useDefaultScanFrequencyField = true;
            this.scanNewProcessesField = false;
            this.incrementalScanIntervalField = 3600;
            this.lockUseDefaultScanFrequencyField = false;
            this.lockScanNewProcessesField = false;
            this.lockIncrementalScanIntervalField = false;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool UseDefaultScanFrequency {
            get {
                return this.useDefaultScanFrequencyField;
            }
            set {
                this.useDefaultScanFrequencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool ScanNewProcesses {
            get {
                return this.scanNewProcessesField;
            }
            set {
                this.scanNewProcessesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(3600)]
        public int IncrementalScanInterval {
            get {
                return this.incrementalScanIntervalField;
            }
            set {
                this.incrementalScanIntervalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockUseDefaultScanFrequency {
            get {
                return this.lockUseDefaultScanFrequencyField;
            }
            set {
                this.lockUseDefaultScanFrequencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockScanNewProcesses {
            get {
                return this.lockScanNewProcessesField;
            }
            set {
                this.lockScanNewProcessesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockIncrementalScanInterval {
            get {
                return this.lockIncrementalScanIntervalField;
            }
            set {
                this.lockIncrementalScanIntervalField = value;
            }
        }
    }
}
