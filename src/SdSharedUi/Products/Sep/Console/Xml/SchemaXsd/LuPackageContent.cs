namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LuPackageContent : Schema {
        private ObjReference objReferenceField;

        private string serverMonikerField;

        private string clientMonikerField;

        private string sequenceNumField;

        private string sequenceTagField;

        private string serverVersionField;

        private string serverProductField;

        private string serverLanguageField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference ObjReference {
            get {
                return this.objReferenceField;
            }
            set {
                this.objReferenceField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ServerMoniker {
            get {
                return this.serverMonikerField;
            }
            set {
                this.serverMonikerField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ClientMoniker {
            get {
                return this.clientMonikerField;
            }
            set {
                this.clientMonikerField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SequenceNum {
            get {
                return this.sequenceNumField;
            }
            set {
                this.sequenceNumField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SequenceTag {
            get {
                return this.sequenceTagField;
            }
            set {
                this.sequenceTagField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ServerVersion {
            get {
                return this.serverVersionField;
            }
            set {
                this.serverVersionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ServerProduct {
            get {
                return this.serverProductField;
            }
            set {
                this.serverProductField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ServerLanguage {
            get {
                return this.serverLanguageField;
            }
            set {
                this.serverLanguageField = value;
            }
        }
    }
}
