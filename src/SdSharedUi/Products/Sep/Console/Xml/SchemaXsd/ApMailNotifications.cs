namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ApMailNotifications : Schema {
        private NotificationMessage notificationMessageField;
        private WarningMessage warningMessageField;
        private MailToSender mailToSenderField;
        private MailToOthers mailToOthersField;
        private bool displayNotificationField;
        private bool displaySendProgressField;
        private bool displaySystemTrayIconField;
        private bool insertWarningField;
        private bool sendMailToSenderField;
        private bool sendMailToOthersField;
        private bool lockDisplayNotificationField;
        private bool lockDisplaySendProgressField;
        private bool lockDisplaySystemTrayIconField;
        private bool lockInsertWarningField;
        private bool lockSendMailToSenderField;
        private bool lockSendMailToOthersField;

        public ApMailNotifications() {
            this.displayNotificationField = true;
            this.displaySendProgressField = true;
            this.displaySystemTrayIconField = true;
            this.insertWarningField = true;
            this.sendMailToSenderField = false;
            this.sendMailToOthersField = false;
            this.lockDisplayNotificationField = false;
            this.lockDisplaySendProgressField = false;
            this.lockDisplaySystemTrayIconField = false;
            this.lockInsertWarningField = false;
            this.lockSendMailToSenderField = false;
            this.lockSendMailToOthersField = false;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NotificationMessage NotificationMessage {
            get {
                return this.notificationMessageField;
            }
            set {
                this.notificationMessageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public WarningMessage WarningMessage {
            get {
                return this.warningMessageField;
            }
            set {
                this.warningMessageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MailToSender MailToSender {
            get {
                return this.mailToSenderField;
            }
            set {
                this.mailToSenderField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MailToOthers MailToOthers {
            get {
                return this.mailToOthersField;
            }
            set {
                this.mailToOthersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DisplayNotification {
            get {
                return this.displayNotificationField;
            }
            set {
                this.displayNotificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DisplaySendProgress {
            get {
                return this.displaySendProgressField;
            }
            set {
                this.displaySendProgressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DisplaySystemTrayIcon {
            get {
                return this.displaySystemTrayIconField;
            }
            set {
                this.displaySystemTrayIconField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool InsertWarning {
            get {
                return this.insertWarningField;
            }
            set {
                this.insertWarningField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool SendMailToSender {
            get {
                return this.sendMailToSenderField;
            }
            set {
                this.sendMailToSenderField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool SendMailToOthers {
            get {
                return this.sendMailToOthersField;
            }
            set {
                this.sendMailToOthersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockDisplayNotification {
            get {
                return this.lockDisplayNotificationField;
            }
            set {
                this.lockDisplayNotificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockDisplaySendProgress {
            get {
                return this.lockDisplaySendProgressField;
            }
            set {
                this.lockDisplaySendProgressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockDisplaySystemTrayIcon {
            get {
                return this.lockDisplaySystemTrayIconField;
            }
            set {
                this.lockDisplaySystemTrayIconField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockInsertWarning {
            get {
                return this.lockInsertWarningField;
            }
            set {
                this.lockInsertWarningField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockSendMailToSender {
            get {
                return this.lockSendMailToSenderField;
            }
            set {
                this.lockSendMailToSenderField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockSendMailToOthers {
            get {
                return this.lockSendMailToOthersField;
            }
            set {
                this.lockSendMailToOthersField = value;
            }
        }
    }
}
