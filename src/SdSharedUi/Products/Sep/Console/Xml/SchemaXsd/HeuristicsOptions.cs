namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HeuristicsOptions : Schema {
        
        private bool enableBloodhoundField;
        
        private HeuristicsOptionsBloodhoundLevel bloodhoundLevelField;
        
        private bool lockBloodhoundOptionsField;
        
        public HeuristicsOptions() {
            this.enableBloodhoundField = true;
            this.bloodhoundLevelField = HeuristicsOptionsBloodhoundLevel.DEFAULT;
            this.lockBloodhoundOptionsField = false;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableBloodhound {
            get {
                return this.enableBloodhoundField;
            }
            set {
                this.enableBloodhoundField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(HeuristicsOptionsBloodhoundLevel.DEFAULT)]
        public HeuristicsOptionsBloodhoundLevel BloodhoundLevel {
            get {
                return this.bloodhoundLevelField;
            }
            set {
                this.bloodhoundLevelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockBloodhoundOptions {
            get {
                return this.lockBloodhoundOptionsField;
            }
            set {
                this.lockBloodhoundOptionsField = value;
            }
        }
    }
}
