namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LotusNotesAp : Schema {
        private ApMailScanDetails apMailScanDetailsField;
        private ApActions apActionsField;
        private ApMailNotifications apMailNotificationsField;
        private bool enableField;
        private bool lockLotusNotesApField;

        public LotusNotesAp() {
            this.enableField = true;
            this.lockLotusNotesApField = false;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ApMailScanDetails ApMailScanDetails {
            get {
                return this.apMailScanDetailsField;
            }
            set {
                this.apMailScanDetailsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ApActions ApActions {
            get {
                return this.apActionsField;
            }
            set {
                this.apActionsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ApMailNotifications ApMailNotifications {
            get {
                return this.apMailNotificationsField;
            }
            set {
                this.apMailNotificationsField = value;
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockLotusNotesAp {
            get {
                return this.lockLotusNotesApField;
            }
            set {
                this.lockLotusNotesApField = value;
            }
        }
    }
}
