namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SiteDBMaintenance : Schema {
        private TransactionLogTaskSettings transactionLogTaskSettingsField;

        private ReIndexTaskSettings reIndexTaskSettingsField;

        private bool enableField;

        public SiteDBMaintenance() {
            this.enableField = true;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TransactionLogTaskSettings TransactionLogTaskSettings {
            get {
                return this.transactionLogTaskSettingsField;
            }
            set {
                this.transactionLogTaskSettingsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ReIndexTaskSettings ReIndexTaskSettings {
            get {
                return this.reIndexTaskSettingsField;
            }
            set {
                this.reIndexTaskSettingsField = value;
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
