namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SiteObjectPool : Schema {
        private SeRadiusServerGroupPool seRadiusServerGroupPoolField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SeRadiusServerGroupPool SeRadiusServerGroupPool {
            get {
                return this.seRadiusServerGroupPoolField;
            }
            set {
                this.seRadiusServerGroupPoolField = value;
            }
        }
    }
}
