namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PrivateInsightServerGroup : Schema {
        private PrivateInsightServer[] privateInsightServerField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PrivateInsightServer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PrivateInsightServer[] PrivateInsightServer {
            get {
                return this.privateInsightServerField;
            }
            set {
                this.privateInsightServerField = value;
            }
        }
    }
}
