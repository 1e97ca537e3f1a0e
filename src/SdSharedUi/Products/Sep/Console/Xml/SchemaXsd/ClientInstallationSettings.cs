namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class ClientInstallationSettings : TopLevelObject {
        
        private InstallationOption installationOptionField;
        
        private CommunicationOption communicationOptionField;
        
        private RebootOptions rebootOptionsField;
        
        private string idField;
        
        private string nameField;
        
        private string descriptionField;
        
        private long objAttributesField;
        
        private int refCountField;
        
        private string refIdField;
        
        private ClientInstallationSettingsPlatform platformField;
        
        public ClientInstallationSettings() {
            this.objAttributesField = ((long)(0));
            this.refCountField = 0;
            this.platformField = ClientInstallationSettingsPlatform.WINDOWS;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InstallationOption InstallationOption {
            get {
                return this.installationOptionField;
            }
            set {
                this.installationOptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CommunicationOption CommunicationOption {
            get {
                return this.communicationOptionField;
            }
            set {
                this.communicationOptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RebootOptions RebootOptions {
            get {
                return this.rebootOptionsField;
            }
            set {
                this.rebootOptionsField = value;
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ClientInstallationSettingsPlatform.WINDOWS)]
        public ClientInstallationSettingsPlatform Platform {
            get {
                return this.platformField;
            }
            set {
                this.platformField = value;
            }
        }
    }
}
