namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SystemInfo : Schema {

        private int cpuUsageField;

        private bool cpuUsageFieldSpecified;

        private long committedMemoryField;

        private bool committedMemoryFieldSpecified;

        private long virtualMemoryLimitField;

        private bool virtualMemoryLimitFieldSpecified;

        private long physicalMemoryField;

        private bool physicalMemoryFieldSpecified;

        private long availPhysicalMemoryField;

        private bool availPhysicalMemoryFieldSpecified;

        private long freeSystemDiskSpaceField;

        private bool freeSystemDiskSpaceFieldSpecified;

        private long freeDataDiskSpaceField;

        private bool freeDataDiskSpaceFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int CpuUsage {
            get {
                return this.cpuUsageField;
            }
            set {
                this.cpuUsageField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CpuUsageSpecified {
            get {
                return this.cpuUsageFieldSpecified;
            }
            set {
                this.cpuUsageFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long CommittedMemory {
            get {
                return this.committedMemoryField;
            }
            set {
                this.committedMemoryField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CommittedMemorySpecified {
            get {
                return this.committedMemoryFieldSpecified;
            }
            set {
                this.committedMemoryFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long VirtualMemoryLimit {
            get {
                return this.virtualMemoryLimitField;
            }
            set {
                this.virtualMemoryLimitField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VirtualMemoryLimitSpecified {
            get {
                return this.virtualMemoryLimitFieldSpecified;
            }
            set {
                this.virtualMemoryLimitFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long PhysicalMemory {
            get {
                return this.physicalMemoryField;
            }
            set {
                this.physicalMemoryField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PhysicalMemorySpecified {
            get {
                return this.physicalMemoryFieldSpecified;
            }
            set {
                this.physicalMemoryFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long AvailPhysicalMemory {
            get {
                return this.availPhysicalMemoryField;
            }
            set {
                this.availPhysicalMemoryField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AvailPhysicalMemorySpecified {
            get {
                return this.availPhysicalMemoryFieldSpecified;
            }
            set {
                this.availPhysicalMemoryFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long FreeSystemDiskSpace {
            get {
                return this.freeSystemDiskSpaceField;
            }
            set {
                this.freeSystemDiskSpaceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeSystemDiskSpaceSpecified {
            get {
                return this.freeSystemDiskSpaceFieldSpecified;
            }
            set {
                this.freeSystemDiskSpaceFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long FreeDataDiskSpace {
            get {
                return this.freeDataDiskSpaceField;
            }
            set {
                this.freeDataDiskSpaceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreeDataDiskSpaceSpecified {
            get {
                return this.freeDataDiskSpaceFieldSpecified;
            }
            set {
                this.freeDataDiskSpaceFieldSpecified = value;
            }
        }
    }
}
