namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SeLog : Schema {
        private SeSystemLogSetting seSystemLogSettingField;

        private SeClientActivityLogSetting seClientActivityLogSettingField;

        private SeTrafficLogSetting seTrafficLogSettingField;

        private SeLogUpload seLogUploadField;

        private SeSyslogSetting seSyslogSettingField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SeSystemLogSetting SeSystemLogSetting {
            get {
                return this.seSystemLogSettingField;
            }
            set {
                this.seSystemLogSettingField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SeClientActivityLogSetting SeClientActivityLogSetting {
            get {
                return this.seClientActivityLogSettingField;
            }
            set {
                this.seClientActivityLogSettingField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SeTrafficLogSetting SeTrafficLogSetting {
            get {
                return this.seTrafficLogSettingField;
            }
            set {
                this.seTrafficLogSettingField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SeLogUpload SeLogUpload {
            get {
                return this.seLogUploadField;
            }
            set {
                this.seLogUploadField = value;
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SeSyslogSetting SeSyslogSetting {
            get {
                return this.seSyslogSettingField;
            }
            set {
                this.seSyslogSettingField = value;
            }
        }
    }
}
