namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class OpProcessAccess : Schema  {

        private OpAppliedOS opAppliedOSField;

        private OpTargetProcess opTargetProcessField;

        private OpCreateProcess opCreateProcessField;

        private OpTerminateProcess opTerminateProcessField;

        private bool enableField;

        private string nameField;

        private string descriptionField;

        private string refIdField;

        public OpProcessAccess() {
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
        public OpTargetProcess OpTargetProcess {
            get {
                return this.opTargetProcessField;
            }
            set {
                this.opTargetProcessField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpCreateProcess OpCreateProcess {
            get {
                return this.opCreateProcessField;
            }
            set {
                this.opCreateProcessField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpTerminateProcess OpTerminateProcess {
            get {
                return this.opTerminateProcessField;
            }
            set {
                this.opTerminateProcessField = value;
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
    public class OpTargetProcess : Schema  {

        private TargetProcessMatch targetProcessMatchField;

        private TargetProcessNoMatch targetProcessNoMatchField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TargetProcessMatch TargetProcessMatch {
            get {
                return this.targetProcessMatchField;
            }
            set {
                this.targetProcessMatchField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TargetProcessNoMatch TargetProcessNoMatch {
            get {
                return this.targetProcessNoMatchField;
            }
            set {
                this.targetProcessNoMatchField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class TargetProcessMatch : Schema  {

        private OpProcessMatchEntity[] opProcessMatchEntityField;

        [System.Xml.Serialization.XmlElementAttribute("OpProcessMatchEntity", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpProcessMatchEntity[] OpProcessMatchEntity {
            get {
                return this.opProcessMatchEntityField;
            }
            set {
                this.opProcessMatchEntityField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class TargetProcessNoMatch : Schema  {

        private OpProcessMatchEntity[] opProcessMatchEntityField;

        [System.Xml.Serialization.XmlElementAttribute("OpProcessMatchEntity", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpProcessMatchEntity[] OpProcessMatchEntity {
            get {
                return this.opProcessMatchEntityField;
            }
            set {
                this.opProcessMatchEntityField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class OpCreateProcess : Schema  {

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
    public class OpTerminateProcess : Schema  {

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
