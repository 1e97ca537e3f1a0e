namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EnforcerGroupTree : Schema {
        private EnforcerGroup enforcerGroupField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EnforcerGroup EnforcerGroup {
            get {
                return this.enforcerGroupField;
            }
            set {
                this.enforcerGroupField = value;
            }
        }
    }
}
