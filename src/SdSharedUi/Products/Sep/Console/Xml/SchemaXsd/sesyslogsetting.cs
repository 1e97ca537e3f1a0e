namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.ComponentModel;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SeSyslogSetting : Schema {
        private bool enableField;
        private string syslogServerField;
        private int levelField;
        private int failureThresholdField;

        private int failureIntervalField;
        private int aliveIntervalField;
        public SeSyslogSetting() {
            this.enableField = false;
            this.levelField = 3;
            this.failureThresholdField = 0;
            this.failureIntervalField = 0;
            this.aliveIntervalField = 30;
        }

        [DefaultValueAttribute(false)]
        [XmlAttribute()]
        public bool Enable {
            get {
                return this.enableField;
            }
            set {
                this.enableField = value;
            }
        }

        [XmlAttribute()]
        public string SyslogServer {
            get {
                return this.syslogServerField;
            }
            set {
                this.syslogServerField = value;
            }
        }

        [DefaultValueAttribute(3)]
        [XmlAttribute()]
        public int Level {
            get {
                return this.levelField;
            }
            set {
                this.levelField = value;
            }
        }

        [DefaultValueAttribute(0)]
        [XmlAttribute()]
        public int FailureThreshold {
            get {
                return this.failureThresholdField;
            }
            set {
                this.failureThresholdField = value;
            }
        }

        [DefaultValueAttribute(0)]
        [XmlAttribute()]
        public int FailureInterval {
            get {
                return this.failureIntervalField;
            }
            set {
                this.failureIntervalField = value;
            }
        }

        [DefaultValueAttribute(30)]
        [XmlAttribute()]
        public int AliveInterval {
            get {
                return this.aliveIntervalField;
            }
            set {
                this.aliveIntervalField = value;
            }
        }
    }
}
