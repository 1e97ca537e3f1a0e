namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.ComponentModel;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SeClientActivityLogSetting : Schema {
        private bool enableField;

        private long maxLogSizeField;

        private int maxLogDaysField;

        private bool maxLogDaysFieldSpecified;

        private int maxLogDamperIdleTimeField;

        private int maxLogDamperPeriodField;

        private bool uploadItField;

        public SeClientActivityLogSetting() {
            this.enableField = true;
            this.maxLogSizeField = ((long)(524288));
            this.maxLogDamperIdleTimeField = 60;
            this.maxLogDamperPeriodField = 7200;
            this.uploadItField = false;
        }

        [DefaultValueAttribute(true)]
        [XmlAttribute()]
        public bool Enable {
            get {
                return this.enableField;
            }
            set {
                this.enableField = value;
            }
        }

        [DefaultValueAttribute(typeof(long), "524288")]
        [XmlAttribute()]
        public long MaxLogSize {
            get {
                return this.maxLogSizeField;
            }
            set {
                this.maxLogSizeField = value;
            }
        }

        [XmlAttribute()]
        public int MaxLogDays {
            get {
                return this.maxLogDaysField;
            }
            set {
                this.maxLogDaysField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool MaxLogDaysSpecified {
            get {
                return this.maxLogDaysFieldSpecified;
            }
            set {
                this.maxLogDaysFieldSpecified = value;
            }
        }

        [DefaultValueAttribute(60)]
        [XmlAttribute()]
        public int MaxLogDamperIdleTime {
            get {
                return this.maxLogDamperIdleTimeField;
            }
            set {
                this.maxLogDamperIdleTimeField = value;
            }
        }

        [DefaultValueAttribute(7200)]
        [XmlAttribute()]
        public int MaxLogDamperPeriod {
            get {
                return this.maxLogDamperPeriodField;
            }
            set {
                this.maxLogDamperPeriodField = value;
            }
        }

        [DefaultValueAttribute(false)]
        [XmlAttribute()]
        public bool UploadIt {
            get {
                return this.uploadItField;
            }
            set {
                this.uploadItField = value;
            }
        }
    }
}
