namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HiRequirementSystem : Schema {

        private EnforcedHiRequirementArray enforcedHiRequirementArrayField;

        private BaselineHiRequirementArray baselineHiRequirementArrayField;

        private bool enableField;
        
        /// <remarks/>
        public HiRequirementSystem() {
            this.enableField = true;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EnforcedHiRequirementArray EnforcedHiRequirementArray {
            get => this.enforcedHiRequirementArrayField;
            set => this.enforcedHiRequirementArrayField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BaselineHiRequirementArray BaselineHiRequirementArray {
            get => this.baselineHiRequirementArrayField;
            set => this.baselineHiRequirementArrayField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Enable {
            get => this.enableField;
            set => this.enableField = value;
        }
    }
}
