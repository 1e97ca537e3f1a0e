namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HiReqTemplate : Schema {

        private HiRequirement hiRequirementField;

        private string idField;

        private string nameField;

        private string descriptionField;

        private string refIdField;

        private string versionField;

        private long lastModifiedTimeField;

        private HiReqTemplateAccessFlag accessFlagField;

        /// <remarks/>
        public HiReqTemplate() {
            this.accessFlagField = HiReqTemplateAccessFlag.NORMAL;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HiRequirement HiRequirement {
            get => this.hiRequirementField;
            set => this.hiRequirementField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get => this.idField;
            set => this.idField = value;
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
        public string Version {
            get => this.versionField;
            set => this.versionField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long LastModifiedTime {
            get => this.lastModifiedTimeField;
            set => this.lastModifiedTimeField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(HiReqTemplateAccessFlag.NORMAL)]
        public HiReqTemplateAccessFlag AccessFlag {
            get => this.accessFlagField;
            set => this.accessFlagField = value;
        }
    }
}
