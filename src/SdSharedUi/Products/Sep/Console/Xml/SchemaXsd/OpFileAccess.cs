namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class OpFileAccess : Schema  {

        private OpAppliedOS opAppliedOSField;

        private OpTargetFile opTargetFileField;

        private OpFileRead opFileReadField;

        private OpFileWrite opFileWriteField;

        private bool enableField;

        private string nameField;

        private string descriptionField;

        private string refIdField;

        public OpFileAccess() {
            this.enableField = true;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpAppliedOS OpAppliedOS {
            get {
                return this.opAppliedOSField;
            }
            set {
                this.opAppliedOSField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpTargetFile OpTargetFile {
            get {
                return this.opTargetFileField;
            }
            set {
                this.opTargetFileField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpFileRead OpFileRead {
            get {
                return this.opFileReadField;
            }
            set {
                this.opFileReadField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpFileWrite OpFileWrite {
            get {
                return this.opFileWriteField;
            }
            set {
                this.opFileWriteField = value;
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
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RefId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class OpAppliedOS : Schema  {

        private bool enableField;

        private string osMaskField;

        public OpAppliedOS() {
            this.enableField = true;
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
        public string OsMask {
            get {
                return this.osMaskField;
            }
            set {
                this.osMaskField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class OpTargetFile : Schema  {

        private TargetFileMatch targetFileMatchField;

        private TargetFileNoMatch targetFileNoMatchField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TargetFileMatch TargetFileMatch {
            get {
                return this.targetFileMatchField;
            }
            set {
                this.targetFileMatchField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TargetFileNoMatch TargetFileNoMatch {
            get {
                return this.targetFileNoMatchField;
            }
            set {
                this.targetFileNoMatchField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class TargetFileMatch : Schema  {

        private OpFileMatchEntity[] opFileMatchEntityField;

        [System.Xml.Serialization.XmlElementAttribute("OpFileMatchEntity", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpFileMatchEntity[] OpFileMatchEntity {
            get {
                return this.opFileMatchEntityField;
            }
            set {
                this.opFileMatchEntityField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class OpFileMatchEntity : Schema  {

        private OpFileNameMatchEntity opFileNameMatchEntityField;

        private bool enableField;

        public OpFileMatchEntity() {
            this.enableField = true;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpFileNameMatchEntity OpFileNameMatchEntity {
            get {
                return this.opFileNameMatchEntityField;
            }
            set {
                this.opFileNameMatchEntityField = value;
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

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class TargetFileNoMatch : Schema  {

        private OpFileMatchEntity[] opFileMatchEntityField;

        [System.Xml.Serialization.XmlElementAttribute("OpFileMatchEntity", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpFileMatchEntity[] OpFileMatchEntity {
            get {
                return this.opFileMatchEntityField;
            }
            set {
                this.opFileMatchEntityField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class OpFileRead : Schema  {

        private OpAction opActionField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpAction OpAction {
            get {
                return this.opActionField;
            }
            set {
                this.opActionField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class OpAction : Schema  {

        private OpNotification opNotificationField;

        private OpActionAction actionField;

        private bool logEventField;

        private long severityField;

        private bool alertField;

        public OpAction() {
            this.logEventField = false;
            this.alertField = false;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpNotification OpNotification {
            get {
                return this.opNotificationField;
            }
            set {
                this.opNotificationField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public OpActionAction Action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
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
        public long Severity {
            get {
                return this.severityField;
            }
            set {
                this.severityField = value;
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
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class OpNotification : Schema  {

        private bool enableField;

        private string additionalTextField;

        public OpNotification() {
            this.enableField = true;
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
        public string AdditionalText {
            get {
                return this.additionalTextField;
            }
            set {
                this.additionalTextField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class OpFileWrite : Schema  {

        private OpAction opActionField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpAction OpAction {
            get {
                return this.opActionField;
            }
            set {
                this.opActionField = value;
            }
        }
    }
}
