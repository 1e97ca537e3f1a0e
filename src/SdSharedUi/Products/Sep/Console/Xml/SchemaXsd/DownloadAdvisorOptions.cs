namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DownloadAdvisorOptions : Schema {
        private NotificationMessage notificationMessageField;
        private bool enableDAField;
        private bool lockEnableDAField;
        private bool dAProgressField;
        private bool lockDAProgressField;
        private int dAThresholdField;
        private bool lockDAThresholdField;
        private bool dAGrayPromptField;
        private bool lockDAGrayPromptField;
        private DownloadAdvisorOptionsDAGrayFirstAction dAGrayFirstActionField;
        private bool lockDAGrayFirstActionField;
        private bool dAPrevalenceThresholdEnableField;
        private DownloadAdvisorOptionsDAPrevalenceThreshold dAPrevalenceThresholdField;
        private bool dAFirstSeenThresholdEnableField;
        private int dAFirstSeenDaysThresholdField;
        private bool displayNotificationField;
        private bool lockDisplayNotificationField;
        private bool displayBusinessReasonField;
        private string businessMessageTextField;
        private bool dATrustIntranetField;
        private bool lockDATrustIntranetField;

        public DownloadAdvisorOptions() {
            this.enableDAField = true;
            this.lockEnableDAField = false;
            this.dAProgressField = false;
            this.lockDAProgressField = false;
            this.dAThresholdField = 500;
            this.lockDAThresholdField = false;
            this.dAGrayPromptField = true;
            this.lockDAGrayPromptField = false;
            this.dAGrayFirstActionField = DownloadAdvisorOptionsDAGrayFirstAction.PROMPT;
            this.lockDAGrayFirstActionField = false;
            this.dAPrevalenceThresholdEnableField = false;
            this.dAPrevalenceThresholdField = DownloadAdvisorOptionsDAPrevalenceThreshold.FEWER5;
            this.dAFirstSeenThresholdEnableField = false;
            this.dAFirstSeenDaysThresholdField = 2;
            this.displayNotificationField = true;
            this.lockDisplayNotificationField = false;
            this.displayBusinessReasonField = false;
            this.dATrustIntranetField = true;
            this.lockDATrustIntranetField = false;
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableDA {
            get {
                return this.enableDAField;
            }
            set {
                this.enableDAField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableDA {
            get {
                return this.lockEnableDAField;
            }
            set {
                this.lockEnableDAField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool DAProgress {
            get {
                return this.dAProgressField;
            }
            set {
                this.dAProgressField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockDAProgress {
            get {
                return this.lockDAProgressField;
            }
            set {
                this.lockDAProgressField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(500)]
        public int DAThreshold {
            get {
                return this.dAThresholdField;
            }
            set {
                this.dAThresholdField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockDAThreshold {
            get {
                return this.lockDAThresholdField;
            }
            set {
                this.lockDAThresholdField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DAGrayPrompt {
            get {
                return this.dAGrayPromptField;
            }
            set {
                this.dAGrayPromptField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockDAGrayPrompt {
            get {
                return this.lockDAGrayPromptField;
            }
            set {
                this.lockDAGrayPromptField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(DownloadAdvisorOptionsDAGrayFirstAction.PROMPT)]
        public DownloadAdvisorOptionsDAGrayFirstAction DAGrayFirstAction {
            get {
                return this.dAGrayFirstActionField;
            }
            set {
                this.dAGrayFirstActionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockDAGrayFirstAction {
            get {
                return this.lockDAGrayFirstActionField;
            }
            set {
                this.lockDAGrayFirstActionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool DAPrevalenceThresholdEnable {
            get {
                return this.dAPrevalenceThresholdEnableField;
            }
            set {
                this.dAPrevalenceThresholdEnableField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(DownloadAdvisorOptionsDAPrevalenceThreshold.FEWER5)]
        public DownloadAdvisorOptionsDAPrevalenceThreshold DAPrevalenceThreshold {
            get {
                return this.dAPrevalenceThresholdField;
            }
            set {
                this.dAPrevalenceThresholdField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool DAFirstSeenThresholdEnable {
            get {
                return this.dAFirstSeenThresholdEnableField;
            }
            set {
                this.dAFirstSeenThresholdEnableField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(2)]
        public int DAFirstSeenDaysThreshold {
            get {
                return this.dAFirstSeenDaysThresholdField;
            }
            set {
                this.dAFirstSeenDaysThresholdField = value;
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
        public bool DisplayBusinessReason {
            get {
                return this.displayBusinessReasonField;
            }
            set {
                this.displayBusinessReasonField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BusinessMessageText {
            get {
                return this.businessMessageTextField;
            }
            set {
                this.businessMessageTextField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DATrustIntranet {
            get {
                return this.dATrustIntranetField;
            }
            set {
                this.dATrustIntranetField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockDATrustIntranet {
            get {
                return this.lockDATrustIntranetField;
            }
            set {
                this.lockDATrustIntranetField = value;
            }
        }
    }
}
