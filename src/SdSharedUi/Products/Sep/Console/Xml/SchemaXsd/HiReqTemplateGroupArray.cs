namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HiReqTemplateGroupArray : Schema {

        private HiReqTemplateGroup[] hiReqTemplateGroupField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("HiReqTemplateGroup", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HiReqTemplateGroup[] HiReqTemplateGroup {
            get => this.hiReqTemplateGroupField;
            set => this.hiReqTemplateGroupField = value;
        }
    }
}
