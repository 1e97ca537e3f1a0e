namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CloudAppliedPolicyArray : Schema {
        private ObjReference[] objReferenceField;

        private ExternalCommunication externalCommunicationField;

        private string descriptionField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ObjReference", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference[] ObjReference {
            get {
                return this.objReferenceField;
            }
            set {
                this.objReferenceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ExternalCommunication ExternalCommunication {
            get {
                return this.externalCommunicationField;
            }
            set {
                this.externalCommunicationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }
}
