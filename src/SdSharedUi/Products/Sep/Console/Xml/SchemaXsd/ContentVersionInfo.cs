namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ContentVersionInfo : Schema {
        private string monikerField;

        private string sequenceNumField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Moniker {
            get {
                return this.monikerField;
            }
            set {
                this.monikerField = value;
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
    }
}
