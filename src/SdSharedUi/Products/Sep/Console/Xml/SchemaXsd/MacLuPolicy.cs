namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MacLuPolicy : Schema {
        private LuContentSourceInfo luContentSourceInfoField;

        private LuDownloadSchedule luDownloadScheduleField;

        private LuGeneralConfig luGeneralConfigField;

        private bool enableField;

        public MacLuPolicy() {
            this.enableField = true;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuContentSourceInfo LuContentSourceInfo {
            get {
                return this.luContentSourceInfoField;
            }
            set {
                this.luContentSourceInfoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuDownloadSchedule LuDownloadSchedule {
            get {
                return this.luDownloadScheduleField;
            }
            set {
                this.luDownloadScheduleField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuGeneralConfig LuGeneralConfig {
            get {
                return this.luGeneralConfigField;
            }
            set {
                this.luGeneralConfigField = value;
            }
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
    }
}
