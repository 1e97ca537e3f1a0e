namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SiteHealth : Schema {

        private SiteHealthHealthStatus healthStatusField;

        private string healthReasonsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SiteHealthHealthStatus HealthStatus {
            get {
                return this.healthStatusField;
            }
            set {
                this.healthStatusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HealthReasons {
            get {
                return this.healthReasonsField;
            }
            set {
                this.healthReasonsField = value;
            }
        }
    }
}
