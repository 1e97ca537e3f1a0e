namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LuDownloadedContent : Schema {
        private ObjReference objReferenceField;

        private FullFileInfo fullFileInfoField;

        private IncrementalForwardDelta incrementalForwardDeltaField;

        private IncrementalReverseDelta incrementalReverseDeltaField;

        private string serverMonikerField;

        private string clientMonikerField;

        private string sequenceNumField;

        private string sequenceTagField;

        private LuDownloadedContentType typeField;

        private bool distributableField;

        public LuDownloadedContent() {
            this.typeField = LuDownloadedContentType.NORMAL;
            this.distributableField = true;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference ObjReference {
            get {
                return this.objReferenceField;
            }
            set {
                this.objReferenceField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FullFileInfo FullFileInfo {
            get {
                return this.fullFileInfoField;
            }
            set {
                this.fullFileInfoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IncrementalForwardDelta IncrementalForwardDelta {
            get {
                return this.incrementalForwardDeltaField;
            }
            set {
                this.incrementalForwardDeltaField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IncrementalReverseDelta IncrementalReverseDelta {
            get {
                return this.incrementalReverseDeltaField;
            }
            set {
                this.incrementalReverseDeltaField = value;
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
        [System.ComponentModel.DefaultValueAttribute(LuDownloadedContentType.NORMAL)]
        public LuDownloadedContentType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Distributable {
            get {
                return this.distributableField;
            }
            set {
                this.distributableField = value;
            }
        }
    }
}
