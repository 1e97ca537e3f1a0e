namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class OpModuleAccess : Schema  {

        private OpAppliedOS opAppliedOSField;

        private OpTargetModule opTargetModuleField;

        private OpLoadModule opLoadModuleField;

        private bool enableField;

        private bool enableFieldSpecified;

        private string nameField;

        private string descriptionField;

        private string refIdField;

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
        public OpTargetModule OpTargetModule {
            get {
                return this.opTargetModuleField;
            }
            set {
                this.opTargetModuleField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpLoadModule OpLoadModule {
            get {
                return this.opLoadModuleField;
            }
            set {
                this.opLoadModuleField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Enable {
            get {
                return this.enableField;
            }
            set {
                this.enableField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnableSpecified {
            get {
                return this.enableFieldSpecified;
            }
            set {
                this.enableFieldSpecified = value;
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
    public class OpTargetModule : Schema  {

        private TargetModuleMatch targetModuleMatchField;

        private TargetModuleNoMatch targetModuleNoMatchField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TargetModuleMatch TargetModuleMatch {
            get {
                return this.targetModuleMatchField;
            }
            set {
                this.targetModuleMatchField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TargetModuleNoMatch TargetModuleNoMatch {
            get {
                return this.targetModuleNoMatchField;
            }
            set {
                this.targetModuleNoMatchField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class TargetModuleMatch : Schema  {

        private OpModuleMatchEntity[] opModuleMatchEntityField;

        [System.Xml.Serialization.XmlElementAttribute("OpModuleMatchEntity", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpModuleMatchEntity[] OpModuleMatchEntity {
            get {
                return this.opModuleMatchEntityField;
            }
            set {
                this.opModuleMatchEntityField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class OpModuleMatchEntity : Schema  {

        private OpFileNameMatchEntity opFileNameMatchEntityField;

        private OpFileChecksumMatchEntity opFileChecksumMatchEntityField;

        private bool enableField;

        public OpModuleMatchEntity() {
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

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpFileChecksumMatchEntity OpFileChecksumMatchEntity {
            get {
                return this.opFileChecksumMatchEntityField;
            }
            set {
                this.opFileChecksumMatchEntityField = value;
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
    public class TargetModuleNoMatch : Schema  {

        private OpModuleMatchEntity[] opModuleMatchEntityField;

        [System.Xml.Serialization.XmlElementAttribute("OpModuleMatchEntity", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpModuleMatchEntity[] OpModuleMatchEntity {
            get {
                return this.opModuleMatchEntityField;
            }
            set {
                this.opModuleMatchEntityField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class OpLoadModule : Schema  {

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
    public class EnforcedAppProtectionBlockArray : Schema  {

        private OpAppProtBlockEntity[] opAppProtBlockEntityField;

        private bool enableField;

        public EnforcedAppProtectionBlockArray() {
            this.enableField = true;
        }

        [System.Xml.Serialization.XmlElementAttribute("OpAppProtBlockEntity", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpAppProtBlockEntity[] OpAppProtBlockEntity {
            get {
                return this.opAppProtBlockEntityField;
            }
            set {
                this.opAppProtBlockEntityField = value;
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
