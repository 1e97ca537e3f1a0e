namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MailToSender : Schema {
        private MailContent mailContentField;
        private EmailServerConfig emailServerConfigField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MailContent MailContent {
            get {
                return this.mailContentField;
            }
            set {
                this.mailContentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EmailServerConfig EmailServerConfig {
            get {
                return this.emailServerConfigField;
            }
            set {
                this.emailServerConfigField = value;
            }
        }
    }
}
