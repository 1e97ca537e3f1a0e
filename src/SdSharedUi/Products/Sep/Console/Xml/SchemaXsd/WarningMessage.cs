namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class WarningMessage : Schema {
        private MailContent mailContentField;
        private bool changeSubjectField;

        public WarningMessage() {
            this.changeSubjectField = false;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MailContent MailContent {
            get {
                return this.mailContentField;
            }
            set {
                this.mailContentField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool ChangeSubject {
            get {
                return this.changeSubjectField;
            }
            set {
                this.changeSubjectField = value;
            }
        }
    }
}
