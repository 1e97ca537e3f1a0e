namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AppExceptionList : Schema {
        private AppException[] appExceptionField;

        private bool enableField;

        public AppExceptionList() {
            this.enableField = false;
        }

        [System.Xml.Serialization.XmlElementAttribute("AppException", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AppException[] AppException {
            get {
                return this.appExceptionField;
            }
            set {
                this.appExceptionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Enable {
            get {
                return this.enableField;
            }
            set {
                this.enableField = value;
            }
        }
    }
}
