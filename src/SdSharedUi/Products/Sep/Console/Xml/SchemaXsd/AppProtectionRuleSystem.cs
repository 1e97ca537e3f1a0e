namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AppProtectionRuleSystem : Schema {

        private EnforcedAppProtectionBlockArray enforcedAppProtectionBlockArrayField;

        private BaselineAppProtectionBlockArray baselineAppProtectionBlockArrayField;

        private bool enableField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EnforcedAppProtectionBlockArray EnforcedAppProtectionBlockArray {
            get => this.enforcedAppProtectionBlockArrayField;
            set => this.enforcedAppProtectionBlockArrayField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BaselineAppProtectionBlockArray BaselineAppProtectionBlockArray {
            get => this.baselineAppProtectionBlockArrayField;
            set => this.baselineAppProtectionBlockArrayField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Enable {
            get => this.enableField;
            set => this.enableField = value;
        }
        
        /// <remarks/>
        public AppProtectionRuleSystem() {
            this.enableField = true;
        }
    }
}
