namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class DatabaseState : TopLevelObject {
        
        private IpAddress[] ipAddressField;
        
        private string idField;
        
        private string ownerIdField;
        
        private string databaseProductNameField;
        
        private string databaseProductVersionField;
        
        [System.Xml.Serialization.XmlElementAttribute("IpAddress", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IpAddress[] IpAddress {
            get {
                return this.ipAddressField;
            }
            set {
                this.ipAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OwnerId {
            get {
                return this.ownerIdField;
            }
            set {
                this.ownerIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DatabaseProductName {
            get {
                return this.databaseProductNameField;
            }
            set {
                this.databaseProductNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DatabaseProductVersion {
            get {
                return this.databaseProductVersionField;
            }
            set {
                this.databaseProductVersionField = value;
            }
        }
    }
}
