namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.ComponentModel;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Reporting : Schema {
        private DailyReport dailyReportField;

        private WeeklyReport weeklyReportField;

        private bool enableField;

        private string reportingServerField;

        public Reporting() {
            this.enableField = true;
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DailyReport DailyReport {
            get {
                return this.dailyReportField;
            }
            set {
                this.dailyReportField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public WeeklyReport WeeklyReport {
            get {
                return this.weeklyReportField;
            }
            set {
                this.weeklyReportField = value;
            }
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

        [XmlAttribute()]
        public string ReportingServer {
            get {
                return this.reportingServerField;
            }
            set {
                this.reportingServerField = value;
            }
        }
    }

}
