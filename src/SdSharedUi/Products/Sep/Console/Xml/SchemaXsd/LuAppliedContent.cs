namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LuAppliedContent : Schema {
        private ContentVersionInfo[] contentVersionInfoField;

        private bool enabledField;

        private string contentCategoryField;

        private LuAppliedContentVersionSelectionType versionSelectionTypeField;

        public LuAppliedContent() {
            this.enabledField = true;
            this.versionSelectionTypeField = LuAppliedContentVersionSelectionType.LATEST;
        }

        [System.Xml.Serialization.XmlElementAttribute("ContentVersionInfo", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ContentVersionInfo[] ContentVersionInfo {
            get {
                return this.contentVersionInfoField;
            }
            set {
                this.contentVersionInfoField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ContentCategory {
            get {
                return this.contentCategoryField;
            }
            set {
                this.contentCategoryField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(LuAppliedContentVersionSelectionType.LATEST)]
        public LuAppliedContentVersionSelectionType VersionSelectionType {
            get {
                return this.versionSelectionTypeField;
            }
            set {
                this.versionSelectionTypeField = value;
            }
        }
    }
}
