namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.ComponentModel;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SeLogUpload : Schema {
        private bool enableField;

        private int maxUploadLogSizeField;

        private bool maxUploadLogSizeFieldSpecified;

        public SeLogUpload() {
            this.enableField = true;
        }

        [DefaultValueAttribute(true)]
        [XmlAttribute()]
        public bool Enable {
            get {
                return this.enableField;
            }
            set {
                this.enableField = value;
            }
        }

        [XmlAttribute()]
        public int MaxUploadLogSize {
            get {
                return this.maxUploadLogSizeField;
            }
            set {
                this.maxUploadLogSizeField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool MaxUploadLogSizeSpecified {
            get {
                return this.maxUploadLogSizeFieldSpecified;
            }
            set {
                this.maxUploadLogSizeFieldSpecified = value;
            }
        }
    }

}
