namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class OpExcludedDeviceArray : Schema {

        private ObjReference[] objReferenceField;

        private bool enableField;
        
        /// <remarks/>
        public OpExcludedDeviceArray() {
            this.enableField = true;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ObjReference", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference[] ObjReference {
            get => this.objReferenceField;
            set => this.objReferenceField = value;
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
