namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ExtendedOpDevice : Schema {
        /// <remarks/>
        public ExtendedOpDevice() {
            this.permissionField = ExtendedOpDevicePermission.ALL;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference ObjReference {
            get => this.objReferenceField;
            set => this.objReferenceField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Vendor {
            get => this.vendorField;
            set => this.vendorField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Model {
            get => this.modelField;
            set => this.modelField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SerialNumber {
            get => this.serialNumberField;
            set => this.serialNumberField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ExtendedOpDevicePermission.ALL)]
        public ExtendedOpDevicePermission Permission {
            get => this.permissionField;
            set => this.permissionField = value;
        }
        private ObjReference objReferenceField;
        
        private string vendorField;
        
        private string modelField;
        
        private string serialNumberField;
        
        private ExtendedOpDevicePermission permissionField;
    }
    
}
