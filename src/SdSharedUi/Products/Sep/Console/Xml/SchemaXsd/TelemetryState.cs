namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TelemetryState : Schema {

        private string reportIdField;

        private long lastSuccessfulPostTimeField;

        private bool lastSuccessfulPostTimeFieldSpecified;

        private long submitIntervalField;

        private bool submitIntervalFieldSpecified;

        private long installTimeField;

        private bool installTimeFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReportId {
            get {
                return this.reportIdField;
            }
            set {
                this.reportIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long LastSuccessfulPostTime {
            get {
                return this.lastSuccessfulPostTimeField;
            }
            set {
                this.lastSuccessfulPostTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LastSuccessfulPostTimeSpecified {
            get {
                return this.lastSuccessfulPostTimeFieldSpecified;
            }
            set {
                this.lastSuccessfulPostTimeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long submitInterval {
            get {
                return this.submitIntervalField;
            }
            set {
                this.submitIntervalField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool submitIntervalSpecified {
            get {
                return this.submitIntervalFieldSpecified;
            }
            set {
                this.submitIntervalFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long installTime {
            get {
                return this.installTimeField;
            }
            set {
                this.installTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool installTimeSpecified {
            get {
                return this.installTimeFieldSpecified;
            }
            set {
                this.installTimeFieldSpecified = value;
            }
        }
    }
}
