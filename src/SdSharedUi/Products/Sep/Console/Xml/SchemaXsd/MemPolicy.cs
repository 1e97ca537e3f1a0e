namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class MemPolicy : TopLevelObject {
        
        private PEPThreatRuleList pEPThreatRuleListField;
        
        private PEPExceptionList pEPExceptionListField;
        
        private CustomRuleList customRuleListField;

        private SourceInfo[] sourceInfoField;

        private string idField;
        
        private string nameField;
        
        private string descriptionField;
        
        private string refIdField;
        
        private string creatorField;
        
        private bool enableField;
        
        private bool lockedField;
        
        private bool javaSecurityManagerProtectionEnableField;
        
        private bool enableAdvancedField;
        
        private bool enableBasicProtectionField;
        
        private bool disableDefaultRulesField;
        
        private bool globalAuditModeOverrideField;
        
        public MemPolicy() {
            this.enableField = true;
            this.lockedField = false;
            this.javaSecurityManagerProtectionEnableField = true;
            this.enableAdvancedField = false;
            this.enableBasicProtectionField = true;
            this.disableDefaultRulesField = false;
            this.globalAuditModeOverrideField = false;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PEPThreatRuleList PEPThreatRuleList {
            get {
                return this.pEPThreatRuleListField;
            }
            set {
                this.pEPThreatRuleListField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PEPExceptionList PEPExceptionList {
            get {
                return this.pEPExceptionListField;
            }
            set {
                this.pEPExceptionListField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CustomRuleList CustomRuleList {
            get {
                return this.customRuleListField;
            }
            set {
                this.customRuleListField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("SourceInfo", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SourceInfo[] SourceInfo {
            get {
                return this.sourceInfoField;
            }
            set {
                this.sourceInfoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RefId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Creator {
            get {
                return this.creatorField;
            }
            set {
                this.creatorField = value;
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Locked {
            get {
                return this.lockedField;
            }
            set {
                this.lockedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool JavaSecurityManagerProtectionEnable {
            get {
                return this.javaSecurityManagerProtectionEnableField;
            }
            set {
                this.javaSecurityManagerProtectionEnableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnableAdvanced {
            get {
                return this.enableAdvancedField;
            }
            set {
                this.enableAdvancedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableBasicProtection {
            get {
                return this.enableBasicProtectionField;
            }
            set {
                this.enableBasicProtectionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool DisableDefaultRules {
            get {
                return this.disableDefaultRulesField;
            }
            set {
                this.disableDefaultRulesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool GlobalAuditModeOverride {
            get {
                return this.globalAuditModeOverrideField;
            }
            set {
                this.globalAuditModeOverrideField = value;
            }
        }
    }
}
