namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LogProcess : Schema {
        private bool enableField;

        private bool alertField;

        private bool logEventField;

        private bool logRawTrafficField;

        public LogProcess() {
            this.enableField = true;
            this.alertField = false;
            this.logEventField = false;
            this.logRawTrafficField = false;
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
        public bool Alert {
            get {
                return this.alertField;
            }
            set {
                this.alertField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LogEvent {
            get {
                return this.logEventField;
            }
            set {
                this.logEventField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LogRawTraffic {
            get {
                return this.logRawTrafficField;
            }
            set {
                this.logRawTrafficField = value;
            }
        }
    }
}
