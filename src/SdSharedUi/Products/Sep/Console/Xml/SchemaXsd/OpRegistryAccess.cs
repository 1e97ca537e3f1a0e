namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class OpRegistryAccess : Schema  {

        private OpAppliedOS opAppliedOSField;

        private OpTargetRegistry opTargetRegistryField;

        private OpRegistryRead opRegistryReadField;

        private OpRegistryWrite opRegistryWriteField;

        private bool enableField;

        private string nameField;

        private string descriptionField;

        private string refIdField;

        public OpRegistryAccess() {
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
        public OpTargetRegistry OpTargetRegistry {
            get {
                return this.opTargetRegistryField;
            }
            set {
                this.opTargetRegistryField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpRegistryRead OpRegistryRead {
            get {
                return this.opRegistryReadField;
            }
            set {
                this.opRegistryReadField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpRegistryWrite OpRegistryWrite {
            get {
                return this.opRegistryWriteField;
            }
            set {
                this.opRegistryWriteField = value;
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
    public class OpTargetRegistry : Schema  {

        private TargetRegistryMatch targetRegistryMatchField;

        private TargetRegistryNoMatch targetRegistryNoMatchField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TargetRegistryMatch TargetRegistryMatch {
            get {
                return this.targetRegistryMatchField;
            }
            set {
                this.targetRegistryMatchField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TargetRegistryNoMatch TargetRegistryNoMatch {
            get {
                return this.targetRegistryNoMatchField;
            }
            set {
                this.targetRegistryNoMatchField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class TargetRegistryMatch : Schema  {

        private OpRegistryMatchEntity[] opRegistryMatchEntityField;

        [System.Xml.Serialization.XmlElementAttribute("OpRegistryMatchEntity", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpRegistryMatchEntity[] OpRegistryMatchEntity {
            get {
                return this.opRegistryMatchEntityField;
            }
            set {
                this.opRegistryMatchEntityField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class OpRegistryMatchEntity : Schema  {

        private bool enableField;

        private OpRegistryMatchEntityMethod methodField;

        private string regKeyField;

        private string regValueNameField;

        private string regValueDataField;

        private bool searchSubkeysField;

        public OpRegistryMatchEntity() {
            this.enableField = true;
            this.methodField = OpRegistryMatchEntityMethod.NORMAL;
            this.searchSubkeysField = false;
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
        [System.ComponentModel.DefaultValueAttribute(OpRegistryMatchEntityMethod.NORMAL)]
        public OpRegistryMatchEntityMethod Method {
            get {
                return this.methodField;
            }
            set {
                this.methodField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RegKey {
            get {
                return this.regKeyField;
            }
            set {
                this.regKeyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RegValueName {
            get {
                return this.regValueNameField;
            }
            set {
                this.regValueNameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RegValueData {
            get {
                return this.regValueDataField;
            }
            set {
                this.regValueDataField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool SearchSubkeys {
            get {
                return this.searchSubkeysField;
            }
            set {
                this.searchSubkeysField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class TargetRegistryNoMatch : Schema  {

        private OpRegistryMatchEntity[] opRegistryMatchEntityField;

        [System.Xml.Serialization.XmlElementAttribute("OpRegistryMatchEntity", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpRegistryMatchEntity[] OpRegistryMatchEntity {
            get {
                return this.opRegistryMatchEntityField;
            }
            set {
                this.opRegistryMatchEntityField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class OpRegistryRead : Schema  {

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
    public class OpRegistryWrite : Schema  {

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
