namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AppException : Schema {
        private string appExNameField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AppExName {
            get {
                return this.appExNameField;
            }
            set {
                this.appExNameField = value;
            }
        }
    }
}
