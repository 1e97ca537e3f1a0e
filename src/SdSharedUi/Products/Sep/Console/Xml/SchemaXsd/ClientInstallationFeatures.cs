namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class ClientInstallationFeatures : TopLevelObject {
        
        private EnabledClientFeatures[] enabledClientFeaturesField;
        
        private string idField;
        
        private string nameField;
        
        private string descriptionField;
        
        private string appTypeField;
        
        private long objAttributesField;
        
        private int refCountField;
        
        private string refIdField;
        
        public ClientInstallationFeatures() {
            this.objAttributesField = ((long)(0));
            this.refCountField = 0;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("EnabledClientFeatures", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EnabledClientFeatures[] EnabledClientFeatures {
            get {
                return this.enabledClientFeaturesField;
            }
            set {
                this.enabledClientFeaturesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AppType {
            get {
                return this.appTypeField;
            }
            set {
                this.appTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(long), "0")]
        public long ObjAttributes {
            get {
                return this.objAttributesField;
            }
            set {
                this.objAttributesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int RefCount {
            get {
                return this.refCountField;
            }
            set {
                this.refCountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RefId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
            }
        }
    }
}
