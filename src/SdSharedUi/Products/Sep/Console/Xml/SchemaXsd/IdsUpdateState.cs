namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class IdsUpdateState : Schema {
        private long lastSuccessfulUpdateTimeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long LastSuccessfulUpdateTime {
            get {
                return this.lastSuccessfulUpdateTimeField;
            }
            set {
                this.lastSuccessfulUpdateTimeField = value;
            }
        }
    }
}
