namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HiReqTemplateGroup : Schema {

        private HiReqTemplate[] hiReqTemplateField;

        private string nameField;

        private string descriptionField;

        private string refIdField;

        private HiReqTemplateGroupAccessFlag accessFlagField;

        private bool accessFlagFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("HiReqTemplate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HiReqTemplate[] HiReqTemplate {
            get => this.hiReqTemplateField;
            set => this.hiReqTemplateField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get => this.nameField;
            set => this.nameField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get => this.descriptionField;
            set => this.descriptionField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RefId {
            get => this.refIdField;
            set => this.refIdField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public HiReqTemplateGroupAccessFlag AccessFlag {
            get => this.accessFlagField;
            set => this.accessFlagField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AccessFlagSpecified {
            get => this.accessFlagFieldSpecified;
            set => this.accessFlagFieldSpecified = value;
        }
    }
}
