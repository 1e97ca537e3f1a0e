namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EnforcerGroup : Schema {
        private ObjReference objReferenceField;

        private SemEnforcer[] semEnforcerField;

        private EnforcerGroup[] enforcerGroup1Field;

        private string idField;

        private string nameField;

        private string descriptionField;

        private string refIdField;

        private string creatorField;

        private long creationTimeField;

        private long modifiedTimeField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference ObjReference {
            get {
                return this.objReferenceField;
            }
            set {
                this.objReferenceField = value;
            }
        }

        [XmlElement("SemEnforcer", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SemEnforcer[] SemEnforcer {
            get {
                return this.semEnforcerField;
            }
            set {
                this.semEnforcerField = value;
            }
        }

        [XmlElement("EnforcerGroup", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EnforcerGroup[] EnforcerGroup1 {
            get {
                return this.enforcerGroup1Field;
            }
            set {
                this.enforcerGroup1Field = value;
            }
        }

        [XmlAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        [XmlAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        [XmlAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        [XmlAttribute()]
        public string RefId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
            }
        }

        [XmlAttribute()]
        public string Creator {
            get {
                return this.creatorField;
            }
            set {
                this.creatorField = value;
            }
        }

        [XmlAttribute()]
        public long CreationTime {
            get {
                return this.creationTimeField;
            }
            set {
                this.creationTimeField = value;
            }
        }

        [XmlAttribute()]
        public long ModifiedTime {
            get {
                return this.modifiedTimeField;
            }
            set {
                this.modifiedTimeField = value;
            }
        }
    }

}
