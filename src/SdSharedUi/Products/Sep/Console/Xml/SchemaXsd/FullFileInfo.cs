namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FullFileInfo : Schema {
        private string fileNameField;

        private string descriptionField;

        private long creationTimeField;

        private long fileLastModifiedTimeField;

        private long fileSizeField;

        private string fileChecksumField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long CreationTime {
            get {
                return this.creationTimeField;
            }
            set {
                this.creationTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long FileLastModifiedTime {
            get {
                return this.fileLastModifiedTimeField;
            }
            set {
                this.fileLastModifiedTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long FileSize {
            get {
                return this.fileSizeField;
            }
            set {
                this.fileSizeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FileChecksum {
            get {
                return this.fileChecksumField;
            }
            set {
                this.fileChecksumField = value;
            }
        }
    }
}
