namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HiPredefinedReqNameArray : Schema {

        private HiPredefinedReqName[] hiPredefinedReqNameField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("HiPredefinedReqName", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HiPredefinedReqName[] HiPredefinedReqName {
            get => this.hiPredefinedReqNameField;
            set => this.hiPredefinedReqNameField = value;
        }
    }
}
