namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HiPredefinedReqName : Schema {

        private string macroNameField;

        private string macroDisplayNameField;

        private HiPredefinedReqNameMacroType macroTypeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MacroName {
            get => this.macroNameField;
            set => this.macroNameField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MacroDisplayName {
            get => this.macroDisplayNameField;
            set => this.macroDisplayNameField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public HiPredefinedReqNameMacroType MacroType {
            get => this.macroTypeField;
            set => this.macroTypeField = value;
        }
    }
}
